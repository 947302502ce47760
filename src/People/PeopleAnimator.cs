/*
 * A chain step that fires every listed trigger and sets every listed bool on each animator. It
 * then hands off to the next step immediately, without waiting for any transition.
 */
using UnityEngine;

namespace People
{
    public class PeopleAnimator : PeopleBase
    {
        public AnimatorParaTrigger[] animatorParaTriggers;
        public AnimatorParaBool[] animatorParaBools;
        [ArrayEx]
        public Animator[] animators = new Animator[1];

        public override void Enter()
        {
            base.Enter();
            foreach(Animator animator in animators)
            {
                //参数
                foreach(var trigger in animatorParaTriggers)
                {
                    animator.SetTrigger(trigger.name);
                }
                foreach (var boolVal in animatorParaBools)
                {
                    animator.SetBool(boolVal.name ,boolVal.value);
                }
            }
            Exit();
        }
        /// <summary>
        /// Holds the parameter name. Trigger entries add nothing more; bool entries add the value
        /// to set.
        /// </summary>
        [System.Serializable]
        public class AnimatorPara
        {
            public string name;
        }
        [System.Serializable]
        public class AnimatorParaTrigger: AnimatorPara
        {
            
        }
        [System.Serializable]
        public class AnimatorParaBool : AnimatorPara
        {
            public bool value;
        }
    }

}
