/*
 * A chain step that moves each target object to targetPos, or to a random pick from targetPoss. On
 * the enabled axes it keeps the object's offset from a reference point; on the other axes it lands
 * exactly on targetPos. It can also set rotation from targetPos plus extra Euler angles, and then
 * it continues. Empty target and reference slots fall back to this object and are stored back into
 * the fields.
 */
using UnityEngine;

namespace People
{
    public class PeopleSetPos : PeopleBase
    {
        /// <summary>
        /// 是否启用x y z
        /// </summary>
        public bool x = true, y = true, z = true;
        /// <summary>
        /// 参考物/self
        /// </summary>
        public Transform sourcePos_SelfIfNull;
        /// <summary>
        ///不许为null
        /// </summary>
        public Transform targetPos;
        [ArrayEx]
        public Transform[] targetPoss;
        public bool targetPosRandom;
        public bool ro;
        [ConditionHideBool("ro", false)]
        public float roX;
        [ConditionHideBool("ro", false)]
        public float roY;
        [ConditionHideBool("ro", false)]
        public float roZ;
        [ArrayEx]
        public GameObject[] targetObjs_SelfIfNull = new GameObject[1];
        public override void Enter()
        {
            base.Enter();
            //赋初始值
            if (targetObjs_SelfIfNull.Length == 0 || targetObjs_SelfIfNull == null || targetObjs_SelfIfNull[0] == null)
            {
                // The fallback is written into the field, so later calls keep using this
                // GameObject.
                targetObjs_SelfIfNull = new GameObject[] { gameObject };
            }
            if (sourcePos_SelfIfNull == null)
            {
                // Also stored, so later calls keep this transform as the reference.
                sourcePos_SelfIfNull = transform;
            }
            //是否随机数
            if (targetPosRandom)
            {
                // The random pick overwrites targetPos, so it stays in place if targetPosRandom is
                // later turned off.
                targetPos = targetPoss[UnityEngine.Random.Range(0, targetPoss.Length)];
            }

            foreach (var item in targetObjs_SelfIfNull)
            {
                //最新 方向 差量
                Vector3 lastPos = item.transform.position;
                // Offset from the reference point, measured before the move.
                Vector3 direction = item.transform.position - sourcePos_SelfIfNull.position;
                Debug.DrawLine(sourcePos_SelfIfNull.position, item.transform.position, Color.red);
                // Axes left out keep a zero offset, so the object ends exactly on targetPos along
                // them. For example, with only x enabled, item (5,2,0), reference (4,0,0) and
                // target (10,10,0) give (11,10,0).
                Vector3 deltaOffset = Vector3.zero;
                //目标xyz 并确定偏移量
                if (x)
                {
                    lastPos.x = targetPos.position.x;
                    deltaOffset.x = direction.x;
                }
                if (y)
                {
                    lastPos.y = targetPos.position.y;
                    deltaOffset.y = direction.y;

                }
                if (z)
                {
                    lastPos.z = targetPos.position.z;
                    deltaOffset.z = direction.z;
                }
                print(deltaOffset);

                //目标xyz
                item.transform.position = targetPos.position;
                //应用偏移量
                item.transform.position += deltaOffset;
                //draw
                Debug.DrawLine(targetPos.position, item.transform.position, Color.red);
                //rotation
                if (ro)
                {
                    // Rotation is targetPos's Euler angles plus the extra ones. For example, a
                    // target yaw of 90 with roY 15 gives 105.
                    item.transform.rotation = Quaternion.Euler(targetPos.rotation.eulerAngles + new Vector3(roX, roY, roZ));
                }
            }
            Exit();
        }
    }
}
