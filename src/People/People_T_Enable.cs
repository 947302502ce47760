/*
 * Runs Enter and then Exit each time this object is enabled.
 */
using UnityEngine;

namespace People
{
    public class People_T_Enable : PeopleBase
    {
        [ContextMenu("OnEnable")]
        void OnEnable()
        {
            Enter();
            Exit();
        }
    }
}
