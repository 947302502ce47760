/*
 * Plays a rewarded video and tells the caller whether to grant the reward, and uses this for a
 * button that pays 300 coins. FuncByAds maps the SDK's reward, no-reward and no-ad events onto
 * funcSuccess with true or false. GotMoneyByAds hides the button while the ad runs. On success it
 * saves the money and starts a cooldown on the GameManager, and on failure it shows the button
 * again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class AdsHelpFunc : MonoBehaviour
{
    public float cdTime;
    /// <summary>
    /// funcReady runs at once. funcSuccess gets true or false when the rewarded video ends. In
    /// development mode both run straight away with true and no ad is shown. If no ad is available,
    /// a message is shown and funcSuccess gets false.
    /// </summary>
    public static void FuncByAds(System.Action funcReady, System.Action<bool> funcSuccess)
    {
        // 开发时先给予效果
        if (SingleMono<GameManager>.Instance.programRunMode == GameManager.ProgramRunMode.Game_Development)
        {
            if (funcReady != null) funcReady();
            if (funcSuccess != null) funcSuccess(true);
            return;
        }

        if (funcReady != null) funcReady();

        TJAds.Param p = new TJAds.Param();
        p.cbi.Add(VELMENEX.DevKit.EventType.发放奖励, () =>
        {
            if (funcSuccess != null)
                funcSuccess(true);
        });
        p.cbi.Add(VELMENEX.DevKit.EventType.不发奖励, () =>
        {
            if (funcSuccess != null)
                funcSuccess(false);
        });
        p.cbi.Add (VELMENEX.DevKit.EventType.没有广告, () =>
        {
            SingleMono<InfoWindow>.Instance.ShowInfo ("广告没有准备好");
            if (funcSuccess != null)
                funcSuccess(false);
        });
        TJAds.ShowReward(p);
    }
    void Start()
    {
        if (SingleMono<GameManager>.Instance.programRunMode == GameManager.ProgramRunMode.Game_Development)
        {
            gameObject.SetActive(false);
        }
        // Only on the "vivo" channel is the button hidden when ads are closed; on other channels
        // adOpen does not affect it here.
        if (ZenleLor.channel == "vivo")
        {
            if (!TJCfg.adOpen)
                gameObject.SetActive (false);
        }
    }
    // 由广告奖励组件触发的广告
    public void GotMoneyByAds()
    {
        FuncByAds(() =>
        {
            // 启动时间冷却
            gameObject.SetActive(false);
        },(b) =>
        {
            Debug.LogError("视频结果:" + b);
            if (b)
            {
                SingleMono<GameManager>.Instance.saveData.Money += 300;
                SingleMono<GameManager>.Instance.Save();
                // The cooldown runs on GameManager because this object is inactive at this point,
                // and Unity will not start or keep a coroutine on an inactive GameObject.
                SingleMono<GameManager>.Instance.StartCoroutine(this.cdProcess());
                SingleMono<InfoWindow>.Instance.ShowInfo("取得了奖励 300鸡蛋币");
                TJGsa.Event(new TJGsa.Param() { id = "videoM" });
            }
            else
            {
                // 不给予解锁
                gameObject.SetActive(true);
                SingleMono<InfoWindow>.Instance.ShowInfo("广告播放无效");
                TJGsa.Event(new TJGsa.Param() { id = "videoM_Fail" });
            }
        });
    }
    IEnumerator cdProcess()
    {
        // With cdTime 0 the button stays hidden after a successful reward, because funcReady
        // already deactivated it and nothing here turns it back on.
        if (cdTime == 0)
            yield break;
        gameObject.SetActive(false);
        // Uses real time, so a timeScale of 0 does not stall the cooldown.
        yield return new WaitForSecondsRealtime(cdTime);
        gameObject.SetActive(true);
    }
}
