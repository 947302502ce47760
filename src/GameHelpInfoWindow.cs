/*
 * Singleton text panel that hides itself at Start and reappears with the given message when
 * ShowHelpInfo is called.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 左下角文字展示
/// </summary>
public class GameHelpInfoWindow : SingleMono<GameHelpInfoWindow>
{
    public Text text;

    private void Start()
    {
        gameObject.SetActive(false);
    }

    public void ShowHelpInfo(string info)
    {
        gameObject.SetActive(true);
        text.text = info;
    }
}
