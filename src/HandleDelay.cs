/*
 * After a delay, destroys or activates every object in targets, depending on handleType, after
 * first resetting this object's scale to one. The delay is either fixed or drawn between
 * DalayRamdom.x and DalayRamdom.y. The ConditionHideBool attributes tie each of those fields to
 * DelayWithRandom for an inspector drawer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 延迟销毁，或者指定启用物体
public class HandleDelay : MonoBehaviour
{
    public enum HandleType
    {
        Destroy,
        Active
    }
    public HandleType handleType;
    IEnumerator Start()
    {
        transform.localScale = Vector3.one;
        // Scaled-time wait, so the delay stretches with Time.timeScale and does not finish while
        // timeScale is 0.
        yield return new WaitForSeconds(DelayWithRandom ? Random.Range(DalayRamdom.x, DalayRamdom.y) : Delay);
        switch (handleType)
        {
            case HandleType.Destroy:
                foreach (var q in targets)
                {
                    Destroy(q);
                }
                break;
            case HandleType.Active:
                foreach (var q in targets)
                {
                    q.SetActive(true);
                }
                break;
        }
    }
    public GameObject[] targets;
    [Header("使用随机")]
    public bool DelayWithRandom;
    [ConditionHideBool("DelayWithRandom",info = "随机延迟")]
    public Vector2 DalayRamdom;
    [ConditionHideBool("DelayWithRandom", invert = true, info = "固定延迟")]
    public float Delay = 1;
}
