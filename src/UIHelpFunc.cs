/*
 * Button helpers for time scale, scene loading and level flow. TimeScale multiplies the given
 * value by the level manager's timeScale, so 0.5 with a level value of 2 gives 1. Scene loads
 * reset the time scale to 1, so a paused state does not carry into the new scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIHelpFunc : MonoBehaviour
{
    public void TimeScale(float s)
    {
        Time.timeScale = s * SingleMono<LevelManager>.Instance.timeScale;
    }
    public void LoadScene(string name) {
        SceneManager.LoadScene(name);
        Time.timeScale = 1;
    }
    public void LoadSceneAddtive(string name)
    {
        SceneManager.LoadScene(name, LoadSceneMode.Additive);
        Time.timeScale = 1;

    }
    public void UnloadScene(string name)
    {
        SceneManager.UnloadSceneAsync(name);
        
    }
    /// <summary>
    /// NextLevel and ReTryLevel also change the background music after starting the load.
    /// </summary>
    public void NextLevel() {
        LevelSelect.LoadLevel(SingleMono<GameManager>.Instance.curLevel + 1);
        SingleMono<GameManager>.Instance.ChangeBgm();
    }
    public void ReTryLevel() {
        LevelSelect.LoadLevel(SingleMono<GameManager>.Instance.curLevel);
        SingleMono<GameManager>.Instance.ChangeBgm();
    }
    /// <summary>
    /// Before the same level reloads, WanSizeOffset rises by 0.2 and gameSpeedOffset falls by 0.2;
    /// repeated calls keep adding up.
    /// </summary>
    public void ReTryLevelByAds() {
        var game = SingleMono<GameManager>.Instance;
        game.WanSizeOffset += 0.2f;
        game.gameSpeedOffset -= 0.2f;

        ReTryLevel();
    }

}
