/*
 * Moves a set of transforms through RandomCount rounds of random position swaps, then calls Exit.
 * Each round shuffles the targets' current positions and starts one lerp coroutine per target. It
 * then waits one round length, in unscaled or scaled time depending on RealTime, and stops those
 * coroutines. The whole process lasts about StillTime seconds.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace People
{
    public class PeopleTransformProcess : PeopleBase
    {
        public bool RealTime;
        [ArrayEx]
        public Transform[] targets = new Transform[1];
        public float StillTime = 5;
        public int RandomCount = 10;
        public override void Enter()
        {
            base.Enter();
            StartCoroutine(Process());
        }
        IEnumerator Process()
        {
            // Each round gets an equal share of StillTime. With StillTime 5 and RandomCount 10, a
            // round lasts 0.5 seconds.
            float wait = StillTime / RandomCount;
            for (int j = 0; j < RandomCount; j++)
            {
                var coroutines = new List<Coroutine>();
                // Ordering by a random key shuffles the positions, so targets[i] is sent to where
                // some target stood at the start of the round.
                var positions = targets.Select(q => q.position).OrderBy(q => Random.Range(0f, 10f)).ToArray();
                for (int i = 0; i < positions.Length; i++)
                {
                    var c = StartCoroutine(moveTarget(targets[i], positions[i], wait));
                    coroutines.Add(c);
                }
                if (RealTime)
                    yield return new WaitForSecondsRealtime(wait);
                else
                    yield return new WaitForSeconds(wait);
                // Stopping here ends any move still running, so it cannot fight the next round's
                // coroutine on the same transform.
                foreach (var item in coroutines)
                {
                    StopCoroutine(item);
                }
                coroutines.Clear();
            }
            Exit();
        }

        IEnumerator moveTarget(Transform tar, Vector3 posB, float during)
        {
            float t = 0;
            Vector3 posA = tar.position;
            while (t < during)
            {
                yield return null;
                t += RealTime ? Time.unscaledDeltaTime : Time.deltaTime;
                tar.position = Vector3.Lerp(posA, posB, t / during);
            }
        }
    }
}
