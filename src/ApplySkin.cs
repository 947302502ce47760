/*
 * Shows the player's chosen noodle or bowl skin from GameManager on the assigned images at Start;
 * Wan2 skips the first two sprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class ApplySkin : MonoBehaviour
{
    public Image[] images;
    public LineRenderer lineRenderer;
    public SkinType skinType;
    private void Start()
    {
        var manager = SingleMono<GameManager>.Instance;
        Sprite[] curpics = skinType == SkinType.Noodle
            ? manager.skinInfosNoodle[manager.saveData.curSkinNoodle].pics
            : manager.skinInfosWan[manager.saveData.curSkinWan].pics;
        int offset = skinType == SkinType.Wan2 ? 2 : 0;
        // Stops at the shorter list: for example, 5 sprites with Wan2 fill at most 3 images.
        for (int i = 0; i < curpics.Length - offset && i < images.Length; i++)
        {
            images[i].sprite = curpics[i + offset];
        }
        if (skinType == SkinType.Noodle)
        {
            lineRenderer.material.mainTexture = curpics[0].texture;
        }
    }
    public enum SkinType
    {
        Noodle,
        Wan1,
        Wan2
    }
}
