/*
 * Every two real seconds, looks for a Noodle. If one exists, the fish lunges its rigidbody toward
 * that noodle's Tail child over actonDuring seconds and sometimes turns on a point effector for
 * the length of the lunge. Each cycle starts a new Actions coroutine, whether or not the previous
 * one has finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Fish : MonoBehaviour
{
    GameObject target;
    Rigidbody2D rg2;

    public float actonDuring = 1;
    [Range(0, 100)]
    public int attack = 50;
    public float attackDistance = 0.5f;
    PointEffector2D pe2;
    IEnumerator Start()
    {
        rg2 = GetComponentInChildren<Rigidbody2D>();
        pe2 = GetComponent<PointEffector2D>();
        pe2.enabled = false;
        while (true)
        {
            // 寻找目标
            var ns = FindObjectOfType<Noodle>();
            if (ns != null)
            {
                // 目标为尾巴
                target = ns.transform.Find("Tail").gameObject;
                // 进行动作
                StartCoroutine(Actions());
            }
            yield return new WaitForSecondsRealtime(2);
        }
    }
    Vector3 a, b;
    void Update()
    {
        Debug.DrawLine(a, b);
    }
    IEnumerator Actions()
    {
        float T = 0;
        Vector2 p1 = rg2.position;
        // The target point lies attackDistance short of the tail, on the fish's side. With the
        // fish 3 units left of the tail and a distance of 0.5, p2 is 0.5 units left of the tail.
        Vector2 p2 = (p1 - (Vector2)target.transform.position).normalized * attackDistance + (Vector2)target.transform.position;
        float angle = Mathf.Atan2(target.transform.position.y- p1.y, target.transform.position.x - p1.x) * Mathf.Rad2Deg;
        // 实现攻击朝向
        a = rg2.gameObject.transform.position;
        b = target.transform.position;
        transform.rotation = Quaternion.Euler(Vector3.forward * -angle);

        // 出现吸力
        if (UnityEngine.Random.Range(0, 100) > 100 - attack)
            pe2.enabled = true;

        while (T < actonDuring)
        {
            rg2.MovePosition(Vector2.Lerp(p1, p2, T / actonDuring));
            yield return null;
            T += Time.deltaTime;
        }
        // 取消吸力
        pe2.enabled = false;
    }
}
