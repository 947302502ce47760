/*
 * A chain step that animates the main image and the extra images over During seconds. It can tint
 * them along the gradient, drive their fill amount from 0 to 1, or both. The pass repeats
 * according to the loop settings, and then the chain continues.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;

namespace People
{
    public class PeopleImageProcess : PeopleBase
    {
        public Image target;
        [ArrayEx]
        public Image[] targetsEx;
        public bool realTime;
        public bool loop;
        [ConditionHideBool("loop", false)]
        public int loopCount;
        public bool controlColor;
        public bool controlFill;
        public float During = 1;
        [ConditionHideBool("controlColor", false)]
        public Gradient processColor = new Gradient();

        public override void Enter()
        {
            base.Enter();
            StartCoroutine(Process());
        }
        IEnumerator Process()
        {
            int hasLoop = 1;
            if (loop)
            {
                // With looping on, a loopCount of 0 means 9999 passes; without looping it runs
                // once.
                hasLoop = loopCount == 0 ? 9999 : loopCount;
            }
            while (hasLoop > 0)
            {
                hasLoop--;
                float t = 0;
                Color sourceColor = target.color;
                while (t < During)
                {
                    // Time grows before each yield, so the last frame of a pass can sample a t /
                    // During value slightly above 1.
                    t += !realTime ? Time.deltaTime : Time.unscaledDeltaTime;
                    yield return null;
                    Action<Image> DealImage = image =>
                    {

                        if (controlColor)
                        {
                            image.color = processColor.Evaluate(t / During);
                        }
                        if (controlFill)
                        {
                            image.fillAmount = t / During;
                        }
                    };
                    DealImage(target);
                    foreach (var item in targetsEx)
                    {
                        DealImage(item);
                    }
                }
                // Only the main image's colour is restored after each pass. The extra images keep
                // their last gradient colour and fill.
                target.color = sourceColor;
            }
            Exit();
        }
    }
}
