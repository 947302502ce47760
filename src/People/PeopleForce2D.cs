/*
 * A chain step that gives each target body an impulse along the up axis of dir, or of this
 * transform when dir is unset. It optionally sets each body's spin, then continues.
 */
using UnityEngine;

namespace People
{
    public class PeopleForce2D : PeopleBase
    {
        public float force;

        /// <summary>
        /// use Y as Up
        /// </summary>
        [Header("there Y axis as dir")]
        public Transform dir;
        public bool setAngularVelocity;
        [ConditionHideBool("setAngularVelocity", false)]
        public float angularVelocity;
        [ArrayEx]
        public System.Collections.Generic.List<Rigidbody2D> targets = new System.Collections.Generic.List<Rigidbody2D>() {null};
        public override void Enter()
        {
            base.Enter();
            foreach (var target in targets)
            {
                // Impulse mode applies the whole change at once. For example, force 5 on a body of
                // mass 1 adds 5 units/s along up.
                target.AddForce((dir != null ? dir.up : transform.up) * force, ForceMode2D.Impulse);
                if (setAngularVelocity)
                {
                    target.angularVelocity = angularVelocity;
                }
            }
            Exit();
        }
    }
}
