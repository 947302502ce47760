/*
 * A chain step that shows each string in order after that string's own delay. It repeats the
 * sequence circles times, then continues the chain.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections;

namespace People
{
    public class PeopleText : PeopleBase
    {

        public bool realTime;
        public Text text;
        public Str[] strs;
        public int circles = 1;
        [System.Serializable]
        public class Str
        {
            public float delay;
            public string text;
        }
        public override void Enter()
        {
            base.Enter();
            StartCoroutine(process());
        }
        IEnumerator process()
        {
            int hasLoop = 0;
            // A circles value of 0 repeats forever, so Exit is never reached and the chain stops
            // here.
            while (hasLoop < circles || circles == 0)
            {
                hasLoop++;
                foreach (var item in strs)
                {
                    //delay
                    if (!realTime)
                    {
                        yield return new WaitForSeconds(item.delay);
                    }
                    else
                    {
                        // Real-time waits ignore timeScale, so the text still advances while the
                        // game is paused.
                        yield return new WaitForSecondsRealtime(item.delay);
                    }
                    //显示文本
                    text.text = item.text;
                }
            }
            Exit();
        }
    }
}
