/*
 * Covers sound settings, ad display and mediation through TJAds, analytics logging and the
 * escape-key quit. Ad tests switch Application.platform to Android so calls reach TestNetwork,
 * which records each call as a string in TestNetwork.calls and answers with the events queued in
 * its answer list. Off mobile, rewards are granted at once and nothing reaches the networks. Rates
 * in TJCfg.GetAdsRates decide which network is tried first and give each its share.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using VELMENEX.DevKit;
using Xunit;
using Mode = GameManager.ProgramRunMode;
using Type = TJAds.Type;

/// <summary>Sound, on-screen ads, ad mediation, analytics and quitting.</summary>
public class SdkTests : GameTest
{
    [Fact]
    public void SoundFollowsTheSavedSetting()
    {
        AudioFunc func = null;
        AudioSource music = null, effects = null, click = null;
        var events = new List<string>();
        // Kept as a lambda so the same menu can be built again after Host.Reset, which is how the
        // saved sound setting is read back.
        System.Action menu = () => Scene("GameMenu", () =>
        {
            var game = Manager(Mode.Game_SDKFunc);
            Set(game, "clickAudio", click = Add<AudioSource>("Click"));
            func = Add<AudioFunc>("Sound");
            Get<UnityEvent>(func, "VoiceOn_").AddListener(() => events.Add("on"));
            Get<UnityEvent>(func, "VoiceOff_").AddListener(() => events.Add("off"));
            (music = Add<AudioSource>("Music")).gameObject.AddComponent<AudioControl>();
            (effects = Add<AudioSource>("Effects")).gameObject.AddComponent<AudioControl2>();
        });
        menu();
        var clickButton = Add<AudioControl3>("Button");
        // VoiceOff mutes the music and stops the click sound, VoiceOn undoes both, but a live
        // VoiceOff leaves the effects source enabled.
        func.VoiceOff();
        Assert.True(music.mute);
        clickButton.ClickAudioPlay();
        Assert.False(click.isPlaying);
        func.VoiceOn();
        Assert.False(music.mute);
        clickButton.ClickAudioPlay();
        Assert.True(click.isPlaying);
        func.VoiceOff();
        Assert.True(effects.enabled);

        Host.Reset();
        menu();
        // The list holds only on, then off, so the direct VoiceOn and VoiceOff calls raise neither
        // event; the two entries line up with the two builds, the second after VoiceOff was saved.
        Assert.Equal(new[] { "on", "off" }, events);
        Assert.False(effects.enabled);
    }

    [Fact]
    public void TheMenuAsksForTheIconAndOtherScenesShowTheBanner()
    {
        TJCfg.adOpen = true;
        Application.platform = RuntimePlatform.Android;
        TestNetwork.On(Type.banner);
        Ads ads = null;
        Scene("GameMenu", () =>
        {
            Manager(Mode.Game_SDKFunc);
            ads = Add<Ads>("Ads");
            ads.icon = Add<UnityEngine.UI.Image>("Icon", ads.transform);
            ads.hutui = Add<UnityEngine.UI.Image>("HuTui", ads.transform);
            ads.bannerCdTime = 3;
        });
        // In the menu the icon ad data is refreshed twice in 125 frames, the icon stays hidden,
        // the other image shows and no banner is requested.
        Host.Run(125);
        Assert.Equal(2, Regex.Matches(Log.ToString(), "FreshAdData: icon").Count);
        Assert.False(ads.icon.gameObject.activeSelf);
        Assert.True(ads.hutui.gameObject.activeSelf);
        Assert.Empty(TestNetwork.calls);

        Host.Scenes["Level001"] = () => { };
        SceneManager.LoadScene("Level001");
        // In a level the second image hides and a banner is shown within 61 frames.
        Host.Run(61);
        Assert.False(ads.hutui.gameObject.activeSelf);
        Assert.Equal(new[] { "channel show banner 80" }, TestNetwork.calls);
        // 240 more frames, four seconds against a bannerCdTime of 3, bring another icon refresh
        // and a banner removal followed by a new banner.
        Host.Run(240);
        Assert.Equal(3, Regex.Matches(Log.ToString(), "FreshAdData: icon").Count);
        Assert.Equal("channel remove banner 81", TestNetwork.calls[1]);
        Assert.Equal("channel show banner 80", TestNetwork.calls.Last());

        SceneManager.LoadScene("GameMenu");
        Host.Run(1);
        // Returning to the menu removes the banner.
        Assert.Equal("channel remove banner 0", TestNetwork.calls.Last());
    }

    static TJAds.Param Asking(List<string> heard)
    {
        // The param records which of its two callbacks, reward or no ad, was raised.
        var param = new TJAds.Param();
        param.cbi.Add(EventType.发放奖励, () => heard.Add("reward"));
        param.cbi.Add(EventType.没有广告, () => heard.Add("no ad"));
        return param;
    }

    [Fact]
    public void ARewardTriesEachTierThenTheCallersNoAdAndAnInterstitialAfterIt()
    {
        Application.platform = RuntimePlatform.Android;
        var heard = new List<string>();
        // With no networks, only the caller's no-ad callback runs and neither kind of ad reports
        // ready.
        TJAds.ShowReward(Asking(heard));
        Assert.Equal(new[] { "no ad" }, heard);
        Assert.False(TJAds.RewardReady());
        Assert.False(TJAds.NormalReady());

        var reward = TestNetwork.On(Type.reward3);
        // The reward network answers reward, then close; after that the normal network, tagged
        // gdt, is shown as the extra interstitial.
        reward.answer.AddRange(new[] { EventType.发放奖励, EventType.关闭 });
        TestNetwork.On(Type.normal).adsTag = TJAds.Tag.gdt;
        Assert.True(TJAds.RewardReady());
        Assert.True(TJAds.NormalReady());
        heard.Clear();
        TJAds.ShowReward(Asking(heard));
        Assert.Equal(new[] { "reward" }, heard);
        Assert.Equal(new[] { "channel show reward3 0", "gdt show normal 0" }, TestNetwork.calls);

        TestNetwork.calls.Clear();
        var param = Asking(heard);
        // With extraAd off, only the reward itself is shown.
        param.extraAd = false;
        TJAds.ShowReward(param);
        Assert.Equal(new[] { "channel show reward3 0" }, TestNetwork.calls);
    }

    [Fact]
    public void NetworksAreOrderedByTheirShareAndFallBackOnNoAd()
    {
        Application.platform = RuntimePlatform.Android;
        // A rate of 5 for gdt puts it ahead of channel; both answer no-ad, so both are tried and
        // the caller hears no-ad once.
        TJCfg.GetAdsRates()["normal|gdt"] = 5;
        foreach (var tag in new[] { TJAds.Tag.channel, TJAds.Tag.gdt })
        {
            var network = TestNetwork.On(Type.normal);
            network.adsTag = tag;
            network.answer.Add(EventType.没有广告);
        }
        var heard = new List<string>();
        TJAds.ShowNormal(Asking(heard));
        Assert.Equal(new[] { "gdt show normal 0", "channel show normal 0" }, TestNetwork.calls);
        Assert.Equal(new[] { "no ad" }, heard);

        TJCfg.GetAdsRates()["reward1|channel"] = 3;
        TJCfg.GetAdsRates()["reward1|gdt"] = 1;
        // The counter is the total share over the network's own share: 3 plus 1 is 4, giving 4/3
        // for channel and 4/1 for gdt; a type with no rates gives 1.
        Assert.Equal(4f / 3, TJAds.Rate2Counter(Type.reward1, TJAds.Tag.channel), 3);
        Assert.Equal(4, TJAds.Rate2Counter(Type.reward1, TJAds.Tag.gdt));
        Assert.Equal(1, TJAds.Rate2Counter(Type.banner, TJAds.Tag.gdt));
    }

    [Fact]
    public void TheFreeAdSwitchStopsBannersAndInterstitialsButNotRewards()
    {
        Application.platform = RuntimePlatform.Android;
        TestNetwork.On(Type.banner, Type.normal, Type.reward1);
        // The flag is saved under "TJAds.freeAd"; while it is false, banner and interstitial calls
        // produce nothing but the reward is shown.
        TJAds.freeAd = false;
        Assert.Equal("False", PlayerPrefs.GetString("TJAds.freeAd"));
        TJAds.ShowBanner();
        TJAds.ShowNormal();
        TJAds.ShowReward(new TJAds.Param { extraAd = false });
        Assert.Equal(new[] { "channel show reward1 0" }, TestNetwork.calls);

        TJAds.freeAd = true;
        TJAds.ShowBanner();
        TJAds.RemoveBanner();
        TJAds.RemoveBanner();
        // A second RemoveBanner with no banner up adds no call.
        Assert.Equal(new[] { "channel show banner 0", "channel remove banner 81" }, TestNetwork.calls.Skip(1));
    }

    [Fact]
    public void OffMobileRewardsAreGrantedAtOnceAndNothingIsShown()
    {
        // Without the Android platform no network is called and the reward callback runs straight
        // away.
        TestNetwork.On(Type.banner, Type.normal, Type.reward1);
        var heard = new List<string>();
        TJAds.ShowReward(Asking(heard));
        TJAds.ShowNormal();
        TJAds.ShowBanner();
        Assert.Equal(new[] { "reward" }, heard);
        Assert.Empty(TestNetwork.calls);
        int woken = 0;
        TJAds.RegisterWakeUpAction(() => woken++);
        // Each registered wake-up action runs once per OnWakeUp.
        TJAds.OnWakeUp();
        Assert.Equal(1, woken);
    }

    [Fact]
    public void AnEventGoesToAnalyticsWithItsId()
    {
        Add<TJSDKHelpFunc>("Analytics").AnalyzeEvent("shop_open");
        Assert.Equal("TJGsa.Event: shop_open", Log.ToString().Trim());
    }

    class QuitHandler : MonoBehaviour, ZenleLor.IQuit
    {
        public int asked;
        public void Quit() { asked++; }
    }

    [Fact]
    public void EscapeQuitsThroughTheSdksHandlerOrTheSdk()
    {
        Scene("GameMenu", () => Manager(Mode.Game_SDKFunc));
        // The handler sits on the SDK's object; a press and release of escape before the first
        // frame reaches it once.
        var handler = TJDK.GO.AddComponent<QuitHandler>();
        Input.SetKey(KeyCode.Escape, true);
        Input.SetKey(KeyCode.Escape, false);
        Assert.Equal(5, Host.Run(5));
        Assert.Equal(1, handler.asked);

        Object.DestroyImmediate(handler);
        Input.SetKey(KeyCode.Escape, true);
        // With no handler, holding escape lets all 5 frames run; after release the SDK quits and
        // only 1 frame is reported.
        Assert.Equal(5, Host.Run(5));
        Input.SetKey(KeyCode.Escape, false);
        Assert.Equal(1, Host.Run(5));
    }
}
