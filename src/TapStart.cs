/*
 * Shows and loads the furthest playable level. That is the first saved level not yet finished, or
 * one past the last saved level when every saved level is finished.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
public class TapStart : MonoBehaviour
{
    public Text text;
    // Start is called before the first frame update
    void Start()
    {
        text.text = string.Format("(关卡 {0})", GetLevelMax().ToString());
    }

    public int GetLevelMax()
    {
        var levelSaveInfos = SingleMono<GameManager>.Instance.saveData.levelSaveInfos;
        var info = levelSaveInfos.FirstOrDefault(q => !q.Finish);
        if (info != null)
            return info.level;
        else
            return levelSaveInfos.Last().level + 1;
    }
    public void loadLevelToMax() {
        LevelSelect.LoadLevel(GetLevelMax());
    }
}
