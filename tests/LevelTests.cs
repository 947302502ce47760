/*
 * Plays a level scene built by Level and checks the bowl's pointer control, speed, title, pass and
 * fail, ad prompts, skipping, paid help and the level buttons. Bowl, Goal and Touch build the
 * pieces, and Touch sends a collision message directly instead of simulating physics. Most
 * outcomes land a number of frames later, so each check follows the Host.Run that is expected to
 * make it true. Coins, the save and the run mode live on the GameManager singleton and carry
 * across levels built in the same test.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VELMENEX.DevKit;
using Xunit;
using Mode = GameManager.ProgramRunMode;

/// <summary>Level play, pass, fail, skip and help, through a level scene's objects.</summary>
public class LevelTests : GameTest
{
    static Transform Bowl()
    {
        // The bowl starts at (1,-3) with x scale 2; the pointer tests measure its movement from
        // there.
        var bowl = Add<Rigidbody2D>("Wan");
        bowl.transform.position = new Vector3(1, -3, 0);
        bowl.transform.localScale = new Vector3(2, 1, 1);
        bowl.gameObject.AddComponent<Player>();
        return bowl.transform;
    }

    static GamePass Goal(GamePass.TriggerNoodleThen then)
    {
        var goal = Add<GamePass>("Goal");
        goal.triggerNoodleThen = then;
        return goal;
    }

    static void Touch(GamePass goal, string tag)
    {
        // A Collision2D whose gameObject carries the given tag is enough for GamePass to tell
        // Noodle contacts from others.
        var other = new GameObject("other") { tag = tag };
        goal.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = other });
    }

    [Fact]
    public void TheBowlFollowsThePointerAlongItsBand()
    {
        Transform bowl = null;
        Level(Mode.Game_SDKFunc, 5, game => { game.WanSizeOffset = 0.5f; bowl = Bowl(); });
        // A WanSizeOffset of 0.5 turns the bowl's x scale of 2 into 3, that is 2 × 1.5.
        Assert.Equal(3, bowl.localScale.x, 3);
        Input.mousePosition = new Vector3(100, 100, 0);
        Input.SetKey(KeyCode.Mouse0, true);
        Host.Run(1);
        // The mouse moved 150 right and 80 up while held: x goes from 1 to 2.5, but y only from -3
        // to -2.9.
        Input.mousePosition = new Vector3(250, 180, 0);
        Host.Run(1);
        Assert.Equal(2.5f, bowl.position.x, 3);
        Assert.Equal(-2.9f, bowl.position.y, 3);

        Input.SetKey(KeyCode.Mouse0, false);
        Host.Run(1);
        // The touch starts at (0,0) and moves 100 left and 500 down: x drops 1 to 1.5, while y
        // stops at -3.1.
        Input.touches.Add(new Touch { position = new Vector2(0, 0) });
        Host.Run(1);
        Input.touches[0] = new Touch { position = new Vector2(-100, -500) };
        Host.Run(1);
        Assert.Equal(1.5f, bowl.position.x, 3);
        Assert.Equal(-3.1f, bowl.position.y, 3);
    }

    [Fact]
    public void TheLevelSetsItsSpeedAndShowsItsNumber()
    {
        ShowLevel title = null;
        Level(Mode.Game_SDKFunc, 5, game =>
        {
            game.gameSpeedOffset = -0.25f;
            GameObject.FindObjectOfType<LevelManager>().timeScale = 2;
            title = Add<Text>("Title").gameObject.AddComponent<ShowLevel>();
            title.Head = "关卡";
        });
        // LevelManager timeScale 2 with an offset of -0.25 is expected to give 1.5, which equals 2
        // × (1 − 0.25).
        Assert.Equal(1.5f, Time.timeScale, 3);
        Assert.Equal("关卡05", title.GetComponent<Text>().text);
        Assert.Contains("TJGsa.LevelStart: level5", Log.ToString());

        SingleMono<GameManager>.Instance.curLevel = 12;
        title = Add<Text>("Title12").gameObject.AddComponent<ShowLevel>();
        title.Head = "关卡";
        Host.Run(1);
        // The title puts a 0 before the number in both cases: level 5 shows 05 and level 12 shows
        // 012.
        Assert.Equal("关卡012", title.GetComponent<Text>().text);
    }

    [Fact]
    public void OnlyTheFirstNoodleContactPassesOrFails()
    {
        GamePass goal = null, hazard = null;
        var level = Level(Mode.Game_SDKFunc, 5, game =>
        {
            goal = Goal(GamePass.TriggerNoodleThen.Pass);
            hazard = Goal(GamePass.TriggerNoodleThen.Fail);
        });
        // Untagged contacts do nothing, even after 70 frames.
        Touch(goal, "Untagged");
        Touch(hazard, "Untagged");
        Host.Run(70);
        Assert.False(level.Pass.activeSelf);
        Assert.False(level.Fail.activeSelf);

        // Each GamePass acts on its first Noodle contact only: the second trigger on the goal
        // leaves the log with a single GameFinish.
        Touch(hazard, "Noodle");
        Assert.True(level.Fail.activeSelf);
        var noodle = Add<Collider2D>("noodle");
        noodle.gameObject.tag = "Noodle";
        goal.gameObject.SendMessage("OnTriggerEnter2D", noodle);
        goal.gameObject.SendMessage("OnTriggerEnter2D", noodle);
        Host.Run(70);
        Assert.True(level.Pass.activeSelf);
        Assert.Single(Regex.Matches(Log.ToString(), "GameFinish"));
        Assert.Single(Regex.Matches(Log.ToString(), "GameFail"));
    }

    [Fact]
    public void PassingShowsThePanelPaysSavesAndTips()
    {
        var level = Level(Mode.Game_SDKFunc, 5);
        var game = SingleMono<GameManager>.Instance;
        // The pass spawns a boom at once, shows the panel between frame 50 and 60, pays 50 coins,
        // saves level 5 as finished and by frame 91 opens the pass tip.
        level.LevelPass();
        Assert.Contains("TJGsa.LevelFinish: level5", Log.ToString());
        Assert.NotNull(GameObject.FindObjectOfType<Effect.Boom>());
        Host.Run(50);
        Assert.False(level.Pass.activeSelf);
        Host.Run(10);
        Assert.True(level.Pass.activeSelf);
        Assert.Equal(50, game.saveData.Money);
        Assert.Equal("+50", level.moneyGot.text);
        Assert.Contains("{\"level\":5,\"Finish\":true}", PlayerPrefs.GetString("SaveData"));
        Host.Run(31);
        Assert.Equal("p1", SingleMono<GameHelpInfoWindow>.Instance.text.text);
        Assert.True(SingleMono<GameHelpInfoWindow>.Instance.gameObject.activeSelf);
    }

    [Fact]
    public void APassPaysFiftyTheFirstTimeTenOnAReplayAndFiveHundredInDevelopment()
    {
        var level = Level(Mode.Game_SDKFunc, 5);
        var game = SingleMono<GameManager>.Instance;
        game.LevelPass();
        // The first pass of level 5 pays 50 and the replay pays 10, giving 60; in development mode
        // another pass adds 500, giving 560.
        game.LevelPass();
        Assert.Equal(60, game.saveData.Money);
        Assert.Equal("+10", level.moneyGot.text);
        game.programRunMode = Mode.Game_Development;
        game.LevelPass();
        Assert.Equal(560, game.saveData.Money);
    }

    [Fact]
    public void TheRatingPromptNeedsSdkModeLevelTenNoRatingItsWaitAndAds()
    {
        TJCfg.adOpen = true;
        // At level 10 with markWaitCur 1 the rating window opens, the wait is set to 5 and no
        // interstitial is requested.
        var level = Level(Mode.Game_SDKFunc, 10, game => game.saveData.markWaitCur = 1);
        var game = SingleMono<GameManager>.Instance;
        level.LevelPass();
        Host.Run(90);
        Assert.True(level.MarkWindow.activeSelf);
        Assert.Equal(5, game.saveData.markWaitCur);
        Assert.DoesNotContain("TJAds.ShowNormal", Log.ToString());

        // With the wait at 0 and ads off, the window stays shut and ShowNormal is logged instead.
        game.saveData.markWaitCur = 0;
        TJCfg.adOpen = false;
        level = Level(Mode.Game_SDKFunc, 10);
        level.LevelPass();
        Host.Run(90);
        Assert.False(level.MarkWindow.activeSelf);
        Assert.Contains("TJAds.ShowNormal", Log.ToString());
    }

    [Fact]
    public void InterstitialsComeFromLevelFourOnceTheirWaitRunsOut()
    {
        // On Android, ad calls reach TestNetwork, which answers the interstitial with 曝光.
        Application.platform = RuntimePlatform.Android;
        var network = TestNetwork.On(TJAds.Type.normal);
        network.answer.Add(EventType.曝光);
        var level = Level(Mode.Game_SDKFunc, 3);
        level.LevelFail2();
        Host.Run(30);
        // At level 3 no interstitial is requested.
        Assert.Empty(TestNetwork.calls);

        level = Level(Mode.Game_SDKFunc, 4);
        level.LevelFail2();
        Host.Run(30);
        Assert.Equal(new[] { "channel show normal 0" }, TestNetwork.calls);
        // At level 4 one interstitial is shown and adsCdWaitCur is set to 2, so the next two fails
        // show nothing.
        Assert.Equal(2, SingleMono<GameManager>.Instance.adsCdWaitCur);
        level.LevelFail2();
        level.LevelFail2();
        Host.Run(30);
        Assert.Single(TestNetwork.calls);
    }

    [Fact]
    public void FailingShowsTheFailPanelThenTheSkipOffer()
    {
        var level = Level(Mode.Game_SDKFunc, 5);
        level.LevelFail();
        Assert.True(level.Fail.activeSelf);
        Assert.Equal("f1", SingleMono<GameHelpInfoWindow>.Instance.text.text);
        Assert.Contains("TJGsa.LevelFail: level5", Log.ToString());
        // Hiding the fail panel and failing again brings the skip offer instead of the panel.
        level.Fail.SetActive(false);
        level.LevelFail();
        Assert.True(level.Skip.activeSelf);
        Assert.False(level.Fail.activeSelf);
    }

    [Fact]
    public void TheSkipOfferNeedsAdsOnVivoAndNeverShowsInDevelopment()
    {
        // With this channel string and ads off, the third fail, made after switching ads on, is
        // the first to show the skip offer.
        KBI<VELMENEX.DevKit.APP.Manager>.instance.channel = "vivo";
        var level = Level(Mode.Game_SDKFunc, 5);
        level.LevelFail();
        level.LevelFail();
        Assert.False(level.Skip.activeSelf);
        TJCfg.adOpen = true;
        level.LevelFail();
        Assert.True(level.Skip.activeSelf);

        // In development mode two fails never bring the skip offer.
        level = Level(Mode.Game_Development, 5);
        level.LevelFail();
        level.LevelFail();
        Assert.False(level.Skip.activeSelf);
    }

    [Fact]
    public void SkippingByAdPassesTheLevelOrSaysTheAdFailed()
    {
        var level = Level(Mode.Game_SDKFunc, 5);
        // Off mobile the ad counts as watched, so after 60 frames the pass panel is up and the
        // videoS event is logged.
        level.LevelPassByAds();
        Host.Run(60);
        Assert.True(level.Pass.activeSelf);
        Assert.Contains("TJGsa.Event: videoS", Log.ToString());

        Application.platform = RuntimePlatform.Android;
        // On Android a reward network answering 不发奖励 leaves the level unpassed and shows one
        // message.
        TestNetwork.On(TJAds.Type.reward1).answer.Add(EventType.不发奖励);
        level = Level(Mode.Game_SDKFunc, 6);
        level.LevelPassByAds();
        Host.Run(60);
        Assert.False(level.Pass.activeSelf);
        Assert.Equal(new[] { "广告播放无效" }, Shown());
    }

    [Fact]
    public void HelpForCoinsWidensTheBowlSlowsTheGameOnceAndNeedsTheCoins()
    {
        Transform bowl = null;
        Text coins = null;
        var level = Level(Mode.Game_SDKFunc, 5, game =>
        {
            game.saveData.Money = 150;
            bowl = Bowl();
            var money = Add<Money>("Money");
            money.text = coins = Add<Text>("Coins");
        });
        // With 150 coins, one paid help leaves 50, widens the bowl from 2 to 2.4 (× 1.2) and
        // lowers the level's timeScale to 0.8.
        level.HelpMeByMoney();
        Assert.Equal("50", coins.text);
        Assert.Equal(2.4f, bowl.localScale.x, 3);
        Assert.Equal(0.8f, level.timeScale, 3);
        // A second use in the same level shows a message and costs nothing.
        level.HelpMeByMoney();
        Assert.Equal(50, SingleMono<GameManager>.Instance.saveData.Money);
        Assert.Equal(new[] { "帮助已生效", "帮助已生效,不需要重复使用" }, Shown());

        level = Level(Mode.Game_SDKFunc, 6);
        // At level 6 only 50 coins are left, which is not enough; nothing is charged.
        level.HelpMeByMoney();
        Assert.Equal(new[] { "鸡蛋币不足 请放弃治疗" }, Shown());
        Assert.Equal(50, SingleMono<GameManager>.Instance.saveData.Money);
    }

    [Fact]
    public void HelpForAnAdIsGrantedOffMobileAndInDevelopmentAndRestoresTheSpeed()
    {
        var level = Level(Mode.Game_SDKFunc, 5);
        Time.timeScale = 0.5f;
        level.HelpMeByAds();
        // Off mobile the help is granted at once: WanSize becomes 1.2 and Time.timeScale returns
        // to the 0.5 set just before the call.
        Assert.Equal(0.5f, Time.timeScale);
        Assert.Equal(1.2f, SingleMono<GameManager>.Instance.WanSize, 3);

        Application.platform = RuntimePlatform.Android;
        level = Level(Mode.Game_SDKFunc, 6);
        Host.Run(130);
        Time.timeScale = 0.5f;
        level.HelpMeByAds();
        Assert.Equal(0.5f, Time.timeScale);
        // On Android with no network the ad fails, a message is shown and the speed is left as it
        // was.
        Assert.Equal(new[] { "广告播放失败" }, Shown());

        level = Level(Mode.Game_Development, 7);
        Host.Run(130);
        // Development mode grants the help even on Android.
        level.HelpMeByAds();
        Assert.Equal(new[] { "帮助已生效" }, Shown());
    }

    [Fact]
    public void TheLevelButtonsLoadLevelsChangeTheMusicAndPause()
    {
        AudioSource bgm = null;
        var clips = new List<AudioClip> { new AudioClip(), new AudioClip() };
        var level = Level(Mode.Game_SDKFunc, 5, game =>
        {
            Set(game, "bgms", clips);
            bgm = game.gameObject.AddComponent<AudioSource>();
            GameObject.FindObjectOfType<LevelManager>().timeScale = 1.5f;
        });
        var ui = Add<UIHelpFunc>("Buttons");
        // TimeScale(0) pauses, and TimeScale(1) restores the level's own 1.5, not 1.
        ui.TimeScale(0);
        Assert.Equal(0, Time.timeScale);
        ui.TimeScale(1);
        Assert.Equal(1.5f, Time.timeScale, 3);

        Host.Scenes["Level006"] = () => { };
        // NextLevel from 5 loads Level006 and starts the second clip.
        ui.NextLevel();
        Host.Run(1);
        Assert.Equal("Level006", SceneManager.GetActiveScene().name);
        Assert.Same(clips[1], bgm.clip);
        Assert.True(bgm.isPlaying);
        ui = Add<UIHelpFunc>("Buttons");
        // Retrying by ad keeps level 6, switches to the first clip and leaves GameSpeed at 0.8.
        ui.ReTryLevelByAds();
        Host.Run(1);
        Assert.Equal(6, SingleMono<GameManager>.Instance.curLevel);
        Assert.Same(clips[0], bgm.clip);
        Assert.Equal(0.8f, SingleMono<GameManager>.Instance.GameSpeed, 3);
    }
}
