/*
 * A chain step that spawns count copies of the prefab over during seconds, then continues. Each
 * copy is parented under p or this transform and placed at setPosOrSelf or here.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using People;

public class PeopleCreater : PeopleBase
{
    public GameObject prefabs;
    public float during;
    public int count;
    [ConditionHideBool("setParent", false)]
    public Transform p;
    public Transform setPosOrSelf;
    public bool realTime;
    public bool setParent = true;

    public override void Enter()
    {
        base.Enter();
        StartCoroutine(process());
    }
    IEnumerator process()
    {
        //默认创建者
        Transform tTarget = p != null ? p : transform;

        //数量与时间
        float delta = count > 1 ? during / (count - 1) : 0f;
        // The gap is during / (count - 1), and one copy means no gap. For example, 3 copies over 2
        // s spawn at 0, 1 and 2 s, and a wait still follows the last spawn, so Exit runs at 3 s.
        for (int i = 0; i < count; i++)
        {
            GameObject ins = Instantiate(prefabs);
            if (setParent)
            {
                ins.transform.SetParent(tTarget);
            }

            //位置与大小
            ins.transform.position = setPosOrSelf != null ? setPosOrSelf.position : transform.position;
            // Copied from the prefab after parenting, so the value applies relative to the new
            // parent.
            ins.transform.localScale = prefabs.transform.localScale;
            ins.SetActive(true);

            //等待进入下一次循环
            if (!realTime)
            {
                yield return new WaitForSeconds(delta);
            }
            else
            {
                yield return new WaitForSecondsRealtime(delta);
            }
        }
        Exit();
    }
}
