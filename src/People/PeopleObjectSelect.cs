/*
 * Replaces the targets with selectCount random picks, then enables or disables those through the
 * base step. Later calls choose from the reduced list.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;
using Object = UnityEngine.Object;

namespace People
{
    public class PeopleObjectSelect : PeopleObject
    {
        public int selectCount = 1;
        public override void Enter()
        {

            //选择出来
            RandomSelect(ref targets, selectCount);
            base.Enter();
        }
    }
}
