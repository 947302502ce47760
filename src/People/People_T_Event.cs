/*
 * Runs Enter and then Exit whenever Launch is called, including from the context menu.
 */
using UnityEngine;

namespace People
{
    public class People_T_Event : PeopleBase
    {
        [ContextMenu("Launch")]
        public void Launch()
        {
            Enter();
            Exit();
        }
    }
}
