/*
 * Multiplies the body's starting velocity by speedM once, at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class LimitPlayer : MonoBehaviour
{
    Rigidbody2D rg2;
    public float speedM = 0.7f;
    void Start()
    {
        rg2 = GetComponent<Rigidbody2D>();
        rg2.velocity *= speedM;
    }


}
