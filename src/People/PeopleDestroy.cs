/*
 * A chain step that destroys its target objects, or its own GameObject when the first slot is
 * empty, then continues the chain.
 */
using UnityEngine;

namespace People
{
    public class PeopleDestroy : PeopleBase
    {
        public bool Immediate = false;
        [SerializeField]
        [ArrayEx]
         Object[] targets = new Object[1];

        public override void Enter()
        {

            base.Enter();
            if (targets.Length == 0 || targets[0] == null)
            {
                targets = new Object[] { gameObject };
            }
            print(targets[0].name);
            foreach (var target in targets)
            {
                if (!Immediate)
                {
                    // Destruction is deferred, so Exit below still starts the next step before the
                    // object goes away at the end of the frame.
                    Destroy(target);
                }
                else
                {
                    DestroyImmediate(target);

                }
            }
            Exit();
        }


    }
}
