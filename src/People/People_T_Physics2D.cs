/*
 * Runs Enter and then Exit when a 2D collision or trigger involves an object with the configured
 * tag. Each path is switched on by its own bool. Both paths share one hit counter, so at most
 * triggerCountMax matching hits fire in total.
 */
using UnityEngine;

namespace People
{
    /// <summary>
    /// 碰撞触发剧情2D
    /// </summary>
    public class People_T_Physics2D : PeopleBase
    {
        public bool CollisionEnter;
        [ConditionHideBool("CollisionEnter")]
        public string CollisionTag;
        public bool TriggerEnter;
        [ConditionHideBool("TriggerEnter")]
        public string TriggerTag;
        public int triggerCountMax = 1;
        private int triggerCountCur;

        private void OnCollisionEnter2D(Collision2D collision)
        {
            if (!CollisionEnter)
                return;
            if (collision.gameObject.tag != CollisionTag)
                return;
            if (!CountCompute())
                return;
            Enter();
            Exit();
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (!TriggerEnter)
                return;
            Debug.LogError(collision.tag);
            if (collision.tag != TriggerTag)
                return;
            if (!CountCompute())
                return;
            Enter();
            Exit();
        }

        /// <summary>
        /// The counter is raised before the check. With triggerCountMax 1, the first matching hit
        /// returns true and every later hit returns false.
        /// </summary>
        private bool CountCompute()
        {
            triggerCountCur++;
            if (triggerCountCur > triggerCountMax)
                return false;
            return true;
        }
    }

}
