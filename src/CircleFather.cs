/*
 * Only holds an integer and point transforms; Start and Update are empty.
 */
using UnityEngine;

public class CircleFather : MonoBehaviour
{
    public int ro;
    public Transform[] points;
    void Start()
    {

    }

    void Update()
    {
    }
}
