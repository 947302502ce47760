/*
 * Narrows the targets to selectCount random ones, then toggles those through the base step. The
 * narrowed list is kept, so later calls pick from it.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;

namespace People
{
    public class PeopleGameObjectSelect : PeopleGameObject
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
