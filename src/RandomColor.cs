/*
 * Picks one color at random from colors and applies it to every target image, keeping each image's
 * own alpha. The integer Range excludes colors.Length, and an empty array makes the index throw.
 */
using UnityEngine;
using UnityEngine.UI;

public class RandomColor : MonoBehaviour
{
    public Image[] targets;
    public Color[] colors;
    void Awake()
    {
        var c = colors[UnityEngine.Random.Range(0,colors.Length)];
        foreach (var t in targets)
        {
            c.a = t.color.a;
            t.color = c;
        }
    }
}
