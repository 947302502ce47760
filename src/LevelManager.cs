/*
 * Runs one level's outcome screens. On Awake it hides the pass panel and multiplies its time scale
 * by the game speed, and it derives that value again whenever the game manager raises its
 * help-refresh event. Passing spawns the explosion and two real-time coroutines: one shows the
 * pass panel and records the pass, the other then opens a rating prompt or tries an interstitial
 * ad. Failing shows either the skip panel or the fail panel. Help can be taken once per level
 * instance, through a rewarded ad or 100 coins, and it shifts two game-manager offsets by 0.2.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelManager : SingleMono<LevelManager>
{
    public GameObject[] adsEnable;
    public float timeScale;
    public GameObject Pass;
    public GameObject Fail;
    public GameObject Skip;

    public float adsInsertDelay = 0.33f;
    public GameObject Boom;
    public GameObject MarkWindow;
    public Text moneyGot;
    /// <summary>
    /// Keeps the inspector time scale so each refresh multiplies the base value instead of
    /// compounding. For example, 1.2 with GameSpeed 0.8 gives 0.96 on every refresh.
    /// </summary>
    float timeScaleSource;
    private void Awake()
    {
        base.Awake();
        Pass.SetActive(false);
        timeScaleSource = timeScale;
        Action timeScaleFresh = () =>
        {
            timeScale = timeScaleSource * SingleMono<GameManager>.Instance.GameSpeed;
        };
        timeScaleFresh();
        SingleMono<GameManager>.Instance.FreshHelpsImmediate_ += timeScaleFresh;
        // Only the value computed in Awake is pushed to Time.timeScale; later refreshes update
        // only the field.
        Time.timeScale = timeScale;
    }
    private void OnDestroy()
    {
    }
    // Start is called before the first frame update
    void Start()
    {
        TJGsa.LevelStart(new TJGsa.Param { id="level"+ SingleMono<GameManager>.Instance.curLevel });
        // Each level start counts down the wait before the rating prompt may show.
        // LevelPassProcess_ resets it to 5 when the prompt opens.
        SingleMono<GameManager>.Instance.saveData.markWaitCur--;
    }

    public void LevelPassByAds()
    {
        // Passes the level only when the ad callback reports success; otherwise it logs the
        // failure event and shows a message.
        AdsHelpFunc.FuncByAds(null, (b) =>
        {
            if (b)
            {
                TJGsa.Event(new TJGsa.Param { id = "videoS" });
                LevelPass();
            }
            else
            {
                TJGsa.Event(new TJGsa.Param { id = "videoS_Fail" });
                SingleMono<InfoWindow>.Instance.ShowInfo("广告播放无效");
            }
        });

    }
    void ShowInsert(float delay)
    {
        // The cooldown counts down on every call, but an ad is scheduled only from level 4 on and
        // once the counter is below zero. For example, a counter of 0 becomes -1 and triggers the
        // ad.
        SingleMono<GameManager>.Instance.adsCdWaitCur--;
        if (SingleMono<GameManager>.Instance.curLevel >3 && SingleMono<GameManager>.Instance.adsCdWaitCur < 0)
        {
            // Started on the game manager, so the coroutine's lifetime is tied to that object
            // rather than to this one.
            SingleMono<GameManager>.Instance.StartCoroutine(ShowInsertDelay(delay));
        }


    }
    IEnumerator ShowInsertDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        TJAds.Param ad = new TJAds.Param();
        // The cooldown returns to its full value only when the ad is actually exposed. If the show
        // fails, the counter stays negative and the next ShowInsert call tries again.
        ad.cbi.Add(VELMENEX.DevKit.EventType.曝光, () =>
        {
            SingleMono<GameManager>.Instance.adsCdWaitCur = SingleMono<GameManager>.Instance.adsCdWait;
        });
        TJAds.ShowNormal(ad);
    }
    public void LevelPass()
    {
        TJGsa.LevelFinish(new TJGsa.Param { id = "level" + SingleMono<GameManager>.Instance.curLevel});
        // Restores normal time before the pass sequence; the coroutine's waits use real time
        // anyway.
        Time.timeScale = 1;
        GameObject.Instantiate(Boom);
        StartCoroutine(LevelPassProcess());
    }

    public void MarkYes()
    {
        SingleMono<GameManager>.Instance.saveData.marked = true;
        TJSDKBase.Instance.RateGame(SingleMono<GameManager>.Instance.channel);
        SingleMono<GameManager>.Instance.UnLockSkinRandom(false);
        SingleMono<InfoWindow>.Instance.ShowInfo("新的碗皮肤 ! 请在商店中确认");
    }
    IEnumerator LevelPassProcess()
    {
        // Waits 0.9 s of real time, then shows the pass panel and records the pass. It hands the
        // rating/ad step to a game-manager coroutine and shows the pass help text 0.5 s later.
        yield return new WaitForSecondsRealtime(0.9f);
        Pass.SetActive(true);

        SingleMono<GameManager>.Instance.LevelPass();
        SingleMono<GameManager>.Instance.StartCoroutine(LevelPassProcess_());
        yield return new WaitForSecondsRealtime(0.5f);
        SingleMono<GameHelpInfoWindow>.Instance.ShowHelpInfo(SingleMono<GameManager>.Instance.GetHelpInfoPass());

    }
    IEnumerator LevelPassProcess_()
    {
        yield return new WaitForSecondsRealtime(adsInsertDelay);
        // The rating prompt needs all of these: SDK mode, level 10 or above, not yet rated, the
        // countdown used up, and ads open. Otherwise an interstitial is tried at once.
        if ((SingleMono<GameManager>.Instance.programRunMode == GameManager.ProgramRunMode.Game_SDKFunc) && SingleMono<GameManager>.Instance.curLevel >= 10 && !SingleMono<GameManager>.Instance.saveData.marked && SingleMono<GameManager>.Instance.saveData.markWaitCur <= 0 && TJCfg.adOpen)
        {
            MarkWindow.gameObject.SetActive(true);
            // Five more level starts must pass before the prompt can return.
            SingleMono<GameManager>.Instance.saveData.markWaitCur = 5;
        }
        else
        {
            ShowInsert(0);
        }
    }
    
    public void LevelFail()
    {

        TJGsa.LevelFail(new TJGsa.Param { id = "level" + SingleMono<GameManager>.Instance.curLevel });
        Time.timeScale = 1;
        // The skip panel is offered when failCount is at least 1, except in development mode. On
        // the vivo channel it is offered only while ads are open; otherwise the fail path runs
        // directly.
        if((SingleMono<GameManager>.Instance.failCount + 1) >= 2 && SingleMono<GameManager>.Instance.programRunMode != GameManager.ProgramRunMode.Game_Development)
        {
            if (ZenleLor.channel == "vivo")
            {
                if (TJCfg.adOpen)
                {
                    Skip.SetActive(true);
                }
                else
                {
                    LevelFail2();
                }
            }
            else
            {
                Skip.SetActive(true);
            }

        }
        else
        {
            LevelFail2();
        }
    }
    public void LevelFail2()
    {
        // Records the failure, queues an interstitial after adsInsertDelay, and shows the fail
        // panel with its help text.
        SingleMono<GameManager>.Instance.LevelFail();
        ShowInsert(adsInsertDelay);
        Fail.SetActive(true);
        SingleMono<GameHelpInfoWindow>.Instance.ShowHelpInfo(SingleMono<GameManager>.Instance.GetHelpInfoFail());
    }
    void Update()
    {

    }
    /// <summary>
    /// Per-instance flag shared by the ad and coin paths, so help applies at most once per level.
    /// </summary>
    bool helpUsed = false;
    public void HelpMeByAds()
    {
        if (helpUsed)
        {
            SingleMono<InfoWindow>.Instance.ShowInfo("帮助已生效,不需要重复使用");
            return;
        }
        // Returns without doing anything when the game manager's "helpAds" readiness check with 2f
        // fails.
        if (!SingleMono<GameManager>.Instance.realTimeReady("helpAds", 2f))
        {
            return;
        }
        if(SingleMono<GameManager>.Instance.programRunMode == GameManager.ProgramRunMode.Game_SDKFunc)
        {
            // Pauses the game during the rewarded ad. Each of the three callbacks restores the
            // saved scale, so any new outcome handler must restore it too.
            float sourceT = Time.timeScale;
            Time.timeScale = 0;
            var al = new TJAds.Param();
            al.cbi.Add(VELMENEX.DevKit.EventType.发放奖励, () =>
            {
                helpUsed = true;
                HelpMe();
                Time.timeScale = sourceT;
            });
            al.cbi.Add(VELMENEX.DevKit.EventType.不发奖励, () =>
            {
                SingleMono<InfoWindow>.Instance.ShowInfo("广告播放失败");
                Time.timeScale = sourceT;
            });
            al.cbi.Add(VELMENEX.DevKit.EventType.没有广告, () =>
            {
                SingleMono<InfoWindow>.Instance.ShowInfo("广告播放失败");
                Time.timeScale = sourceT;
            });
            TJAds.ShowReward(al);
        }
        else if (SingleMono<GameManager>.Instance.programRunMode == GameManager.ProgramRunMode.Game_Development)
        {
            // Development mode grants help without an ad; any other mode does nothing here.
            helpUsed = true;
            HelpMe();
        }

    }
    /// <summary>
    /// Spends 100 coins for help through Money, so MoneyChange reaches the coin label.
    /// </summary>
    public void HelpMeByMoney()
    {
        GameManager gameManager = SingleMono<GameManager>.Instance;
        int cost = 100;
        if (helpUsed)
        {
            SingleMono<InfoWindow>.Instance.ShowInfo("帮助已生效,不需要重复使用");
            return;
        }
        // Exactly 100 coins is enough. This check comes after the help-used check, so once help is
        // active no coin message appears.
        if (gameManager.saveData.Money < cost)
        {
            SingleMono<InfoWindow>.Instance.ShowInfo("鸡蛋币不足 请放弃治疗");
            return;
        }
        gameManager.saveData.Money -= cost;
        helpUsed = true;
        HelpMe();
    }
    public void HelpMe()
    {
        GameManager gameManager = SingleMono<GameManager>.Instance;
        // Both offsets shift by 0.2 on each call, so repeated direct calls would stack. The ad and
        // coin paths guard against that with helpUsed.
        gameManager.WanSizeOffset += 0.2f;
        gameManager.gameSpeedOffset -= 0.2f;
        gameManager.FreshHelpsImmediate();
        SingleMono<InfoWindow>.Instance.ShowInfo("帮助已生效");
    }
}
