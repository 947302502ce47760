/*
 * A chain step that sets enabled on every target Behaviour according to enableState, then
 * continues; the Select subclass narrows the list first.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;
using System.Collections.Generic;
using Object = UnityEngine.Object;

namespace People
{
    public class PeopleObject : PeopleBase
    {
        public bool enableState;
        [ArrayEx]
        public List<Behaviour> targets = new List<Behaviour>() { null };
        public override void Enter()
        {
            base.Enter();
            foreach (var item in targets)
            {
                item.enabled = enableState;
            }
            Exit();
        }

    }
}
