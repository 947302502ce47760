/*
 * A chain step that clones each prefab and then continues. Each clone can be reparented, moved to
 * pos, reset to unit local scale, and activated.
 */
using UnityEngine;

namespace People
{
    public class PeopleInstantiate : PeopleBase
    {
        public bool localScaleToOne;
        public bool active;
        public bool setParent;
        [ConditionHideBool("setParent", false)]
        public Transform parent;
        public bool setPos;
        [ConditionHideBool("setPos", false)]
        public Transform pos;
        [ArrayEx]
        public GameObject[] prefabs = new GameObject[1];
        public override void Enter()
        {
            base.Enter();
            foreach (var prefab in prefabs)
            {
                GameObject source = Instantiate(prefab);
                //父物体
                if (setParent)
                {
                    source.transform.SetParent(parent);
                }
                //pos
                if (setPos)
                {
                    source.transform.position = pos.position;
                }
                //大小
                if (localScaleToOne)
                {
                    // Applied after parenting, so a scale of one is relative to the new parent.
                    source.transform.localScale = Vector3.one;
                }
                // Clones keep the prefab's own active state unless active is set; this step never
                // deactivates them.
                if (active)
                {
                    source.SetActive(true);
                }
            }
            Exit();
        }
    }

}
