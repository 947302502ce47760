/*
 * Sets the color, or just the alpha, of every Image in images. SetColorA reads each color, changes
 * its alpha and writes the whole struct back.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageHelpFunc : MonoBehaviour
{
    [ArrayEx]
    public Image[] images = new Image[1];

    public void SetColor(Color c)
    {
        foreach (var item in images)
        {
            item.color = c;
        }
    }

    public void SetColorA(float a)
    {
        foreach (var item in images)
        {
            var col = item.color;
            col.a = a;
            item.color = col;
        }
    }
}
