/*
 * A chain step that prints its serialized info string to the console, then continues the chain at
 * once.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;

namespace People
{
    public class PeopleDebug : PeopleBase
    {
        [SerializeField]
        string info;

        public bool PauseGame_OnlyEditor;

        public override void Enter()
        {
            base.Enter();
            print(info);
            Exit();
        }
    }

}
