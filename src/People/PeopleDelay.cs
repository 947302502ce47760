/*
 * A chain step that waits a random time from randomRange, in scaled or real time, then continues.
 */
using UnityEngine;
using System.Collections;

namespace People
{
    public class PeopleDelay : PeopleBase
    {
        public bool realTime = false;
        public Vector2 randomRange;

        public override void Enter()
        {
            base.Enter();
            StartCoroutine(Process());
        }
        IEnumerator Process()
        {
            // A valid range picks uniformly between x and y; otherwise x alone is used. For
            // example, (2, 0) waits exactly 2 s.
            float t = randomRange.x < randomRange.y ? Random.Range(randomRange.x, randomRange.y) : randomRange.x;

            if (!realTime)
            {
                yield return new WaitForSeconds(t);
            }
            else
            {
                yield return new WaitForSecondsRealtime(t);

            }
            Exit();
        }
    }
}
