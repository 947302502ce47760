/*
 * Holds back an object's listed behaviours and child physics for a random time, and nudges its
 * start position at random. Awake disables the behaviours. Start halts child Rigidbody2D
 * simulation, applies the offset, waits, then turns both back on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RandomPlayer : MonoBehaviour
{
    [Header("位置随机偏移")]
    public Vector2 PosRandomOffset;
    public float TimeEnableRandom;
    public Behaviour[] controlsUntilTimein;
    public Transform one;
    private void Awake()
    {
        foreach (var item in controlsUntilTimein)
        {
            item.enabled = false;
        }
    }
    // Start is called before the first frame update
    IEnumerator Start()
    {
        var bs = GetComponentsInChildren<Rigidbody2D>();
        foreach (var item in bs)
        {
            item.simulated = false;
        }
        // The random offset is scaled by the x distance to one. With PosRandomOffset (1, 0.5) and
        // a distance of 2, x moves within ±2 and y within ±1.
        transform.position += new Vector3(Random.Range(-PosRandomOffset.x, PosRandomOffset.x), Random.Range(-PosRandomOffset.y, PosRandomOffset.y), 0) * (one.position.x - transform.position.x);
        yield return new WaitForSeconds(Random.Range(0, TimeEnableRandom));
        foreach (var item in controlsUntilTimein)
        {
            item.enabled = true;
        }
        foreach (var item in bs)
        {
            item.simulated = true;
        }
    }


    /// <summary>
    /// The box size is the offset range times twice that distance, which matches the full ± span
    /// used in Start.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        float off = (one.position.x - transform.position.x) * 2;
        Gizmos.DrawWireCube(transform.position, new Vector2(PosRandomOffset.x * off, PosRandomOffset.y * off));
    }
}
