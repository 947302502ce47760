/*
 * Shifts each transform in transforms by moveOffset over during seconds, using scaled or unscaled
 * time. One coroutine runs per transform, and each calls Exit when it finishes, so Exit runs once
 * per entry.
 */
using People;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PeopleTransform : People.PeopleBase
{
    [ArrayEx]
    public Transform[] transforms = new Transform[1];
    public float during;
    public bool realTime;
    public Vector3 moveOffset;
    public override void Enter()
    {
        base.Enter();
        foreach (var item in transforms)
        {
            StartCoroutine(Process(item));
        }
    }

    IEnumerator Process(Transform trans)
    {
        // A zero duration jumps straight to the end position.
        if (during == 0)
        {
            trans.position += moveOffset;
            Exit();
            yield break;
        }
        float t = 0;
        Vector3 end = trans.position + moveOffset;
        Vector3 start = trans.position;
        // The lerp factor goes from 0 towards 1, and the assignment after the loop snaps the
        // transform exactly to end.
        while (t < during)
        {
            trans.position = Vector3.Lerp(start, end, t / during);
            yield return null;
            if(!realTime)
                t += Time.deltaTime;
            else
                t += Time.unscaledDeltaTime;
        }
        trans.position = end;
        Exit();
    }
}
