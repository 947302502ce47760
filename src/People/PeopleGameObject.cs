/*
 * A chain step that sets every target GameObject active or inactive according to enableState, then
 * continues; the Process and Select subclasses reuse its target list.
 */
using UnityEngine;
using People;
using System.Collections.Generic;

namespace People
{
    public class PeopleGameObject : PeopleBase
    {
        public bool enableState;
        [ArrayEx]
        public List<GameObject> targets = new List<GameObject>() {null};
        public override void Enter()
        {
            base.Enter();
            foreach (var item in targets)
            {
                item.SetActive(enableState);
            }
            Exit();
        }

    }
}
