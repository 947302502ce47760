/*
 * Moves the object from a to b over During seconds of scaled time and then holds it at b, since
 * Lerp clamps. Because a and b are not serialized, code must set them.
 */
using UnityEngine;

public class Mover : MonoBehaviour {
    [System.NonSerialized]
    public Vector3 a;
    [System.NonSerialized]
    public Vector3 b;
    public float During;
    float t;
    void Update () {
        t += Time.deltaTime;
        this.transform.position = Vector3.Lerp(a, b, t / During);
	}
}
