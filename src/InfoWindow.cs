/*
 * Singleton that shows messages by cloning a hidden template object under itself, one clone per
 * message.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoWindow : SingleMono<InfoWindow>
{
    public GameObject prefab;
    Text text;
    private void Start()
    {
        text = prefab.GetComponentInChildren<Text>(true);
        prefab.SetActive(false);
    }

    /// <summary>
    /// 显示一条信息
    /// </summary>
    public void ShowInfo(string info)
    {
        // The text goes into the template before cloning, so the clone is created already carrying
        // the message.
        text.text = info;
        var obj = Instantiate(prefab);
        obj.transform.SetParent(transform);
        obj.transform.position = prefab.transform.position;
        obj.transform.localScale = Vector3.one;
        obj.SetActive(true);
        obj.SetActive(false);
        obj.SetActive(true);
    }
    [ContextMenu("PT")]
    public void PT()
    {
        ShowInfo("PT");
    }
}
