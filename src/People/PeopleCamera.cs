using UnityEngine;
using System.Collections;

namespace People
{
    /// <summary>
    /// A chain step that runs for During seconds, optionally tinting the camera background along
    /// the gradient. It then restores the original background colour and continues the chain.
    /// </summary>
    public class PeopleCamera : PeopleBase
    {
        public Camera target;
        public bool realTime;
        public float During = 1;

        public bool controlColor;
        [ConditionHideBool("controlColor", false)]
        public Gradient processColor = new Gradient();

        public override void Enter()
        {
            base.Enter();
            StartCoroutine(Process());
        }
        IEnumerator Process()
        {
            float t = 0;
            Color sourceColor = target.backgroundColor;
            while (t < During)
            {
                // Time advances before the yield, so the first tint already samples one frame in.
                // Unscaled time keeps the step moving while timeScale is 0.
                t += realTime ? Time.unscaledDeltaTime : Time.deltaTime;
                yield return null;
                if (controlColor)
                {
                    target.backgroundColor = processColor.Evaluate(t / During);
                }
            }
            target.backgroundColor = sourceColor;
            Exit();
        }
    }
}
