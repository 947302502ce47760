/*
 * A chain step that invokes its inspector-wired UnityEvent, then continues the chain.
 */
using UnityEngine;
using UnityEngine.Events;

namespace People
{
    public class PeopleEvent : PeopleBase
    {
        public UnityEvent events = default;

        public override void Enter()
        {
            base.Enter();
            events.Invoke();
            Exit();
        }
    }
}
