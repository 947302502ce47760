/*
 * Builds the level grid one icon per real-time step. Finished levels are marked, the first
 * unfinished level becomes current, and the rest are disabled outside development mode. Clicking
 * an enabled icon rewires its PeopleEvent to load that level and launches its chain. LoadLevel
 * reports the request, refuses levels beyond the static LevelMaxS outside development mode, and
 * loads the matching scene.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelSelect : MonoBehaviour
{
    private int LevelMax = 30;
    public static int LevelMaxS;
    public LevelIcon LevelIconPrefab;
    public float delta = 0.02f;
    // Start is called before the first frame update
    IEnumerator Start()
    {
        // The field's default of 30 is always replaced here by the game manager's maxLevel.
        LevelMax = SingleMono<GameManager>.Instance.maxLevel;
        Transform levelIconParent = LevelIconPrefab.transform.parent;
        bool curHas = false;
        for (int i = 1; i <= LevelMax; i++)
        {
            // Spacing by delta makes icons appear one after another, whatever the time scale.
            yield return new WaitForSecondsRealtime(delta);
            LevelIcon ins = Instantiate(LevelIconPrefab);
            ins.GetComponentInChildren<Text>().text = i.ToString();
            ins.transform.SetParent(levelIconParent);
            ins.name = i.ToString();
            ins.gameObject.SetActive(true);
            ins.transform.position = LevelIconPrefab.transform.position;
            ins.transform.localScale = LevelIconPrefab.transform.localScale;
            // Copied on each iteration so every click closure loads its own level, not the loop's
            // final value.
            int level = i;
            var find = SingleMono<GameManager>.Instance.saveData.levelSaveInfos.FirstOrDefault(q => q.level == i);
            if (find != null && find.Finish)
            {
                ins.OnFinish();
            }
            else if (!curHas)
            {
                curHas = true;
                ins.OnCur();
            }
            else if (SingleMono<GameManager>.Instance.programRunMode != GameManager.ProgramRunMode.Game_Development)
            {
                ins.GetComponent<Button>().enabled = false;
                // Locked levels get no click handler at all.
                continue;
            }

            ins.GetComponent<Button>().onClick.AddListener(() =>
             {
                 // Clearing first keeps repeated clicks from stacking several load handlers.
                 ins.GetComponent<People.PeopleEvent>().events.RemoveAllListeners();
                 ins.GetComponent<People.PeopleEvent>().events.AddListener(() =>
                 {
                     LoadLevel(level);
                 });
                 ins.GetComponent<People.People_T_Event>().Launch();
             });
           
        }
    }

    public static void LoadLevel(int l)
    {
        // Scene names are zero-padded to three digits, so level 7 loads "Level007".
        string sceneName = "Level" + l.ToString("000");
        TJGsa.Event(new TJGsa.Param
        {
            id = "loadLevel",
            dic = new Dictionary<string, string>
            {
                {"level", l.ToString() }
            }
        });
        // The loadLevel event has already been sent even when the level is refused here.
        if (l > LevelMaxS && SingleMono<GameManager>.Instance.programRunMode != GameManager.ProgramRunMode.Game_Development)
        {
            SingleMono<InfoWindow>.Instance.ShowInfo("没有下一关了");
            return;
        }
        SingleMono<GameManager>.Instance.curLevel = l;
        SceneManager.LoadScene(sceneName);
    }
}
