/*
 * Toggles the targets one at a time, spread over ProcessTime and optionally in shuffled order,
 * before continuing the chain.
 */
using UnityEngine;
using System.Collections;
using System;
using Object = UnityEngine.Object;

namespace People
{
    public class PeopleGameObjectProcess : PeopleGameObject
    {
        public float ProcessTime;
        public bool randomOrder = true;
        public override void Enter()
        {
            // Replaces the base Enter entirely, so the toggling happens only inside the coroutine.
            StartCoroutine(Process());
        }
        IEnumerator Process()
        {
            if (randomOrder)
            {
                //随即排序
                RandomSelect(ref targets, targets.Count);
            }
            // Gaps are equal. For example, 2 s over 4 targets waits 0.5 s after each target,
            // including the last.
            float wait = ProcessTime / targets.Count;
            //出现 
            foreach (var item in targets)
            {
                item.SetActive(enableState);
                yield return new WaitForSeconds(wait);
            }
            Exit();
        }

    }

}
