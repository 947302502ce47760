// Stand-in for the game's ad, analytics and store SDK (see README): remote settings, analytics, the store's
// rating page, rewarded videos, cross-promotion icons and quitting. No ad service, analytics server or store is
// here: each call is logged, and asks for an ad get none.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>The SDK's remote settings.</summary>
public static class TJCfg
{
    /// <summary>The remote ads switch: false, as no ad service is here.</summary>
    public static bool adOpen;
    static readonly Dictionary<string, float> adsRates = new Dictionary<string, float>();

    /// <summary>The "type|tag" shares of the ad networks; empty unless set.</summary>
    public static Dictionary<string, float> GetAdsRates() { return adsRates; }
}

/// <summary>Analytics: each event is logged with its values, as no analytics server is here.</summary>
public static class TJGsa
{
    public class Param
    {
        public string id;
        public Dictionary<string, string> dic;
    }

    public static void LevelStart(Param param) { Send("LevelStart", param); }
    public static void LevelFinish(Param param) { Send("LevelFinish", param); }
    public static void LevelFail(Param param) { Send("LevelFail", param); }
    public static void Event(Param param) { Send("Event", param); }

    static void Send(string kind, Param param)
    {
        var values = param.dic == null ? "" : " " + string.Join(", ", param.dic.Select(p => p.Key + "=" + p.Value));
        Debug.Log("TJGsa." + kind + ": " + param.id + values);
    }
}

public class TJSDKBase
{
    public static TJSDKBase Instance { get; } = new TJSDKBase();

    public void Setup() { Debug.Log("TJSDKBase.Setup"); }

    public void RateGame(BelviNia.Rate.RateApp.Channel channel)
    {
        Debug.Log("TJSDKBase.RateGame: the store's rating page would open (" + channel + ")");
    }

    /// <summary>No rewarded video to show: calls back false.</summary>
    public void ShowIncent(Action<bool> callback, string tag)
    {
        Debug.Log("TJSDKBase.ShowIncent: no rewarded video here");
        callback(false);
    }
}

namespace BelviNia.Rate
{
    public static class RateApp
    {
        /// <summary>The store channels; none is the default of a build made for no store.</summary>
        public enum Channel { none, oppo }
    }
}

namespace BelviNia.TJAndroid.TJMiniAd
{
    public enum ADTYPE { icon }

    public class TJDataItem
    {
        public Sprite iconSprite;
    }

    /// <summary>Cross-promotion icons: none is here.</summary>
    public class TJMain
    {
        public static TJMain Instance { get; } = new TJMain();
        public bool isIconReady() { return false; }
        public TJDataItem GetIconData() { return null; }
        public void ShowIconEvent() { Debug.Log("TJMain.ShowIconEvent"); }
        public void FreshAdData(ADTYPE type) { Debug.Log("TJMain.FreshAdData: " + type); }
        public void FreshIcon() { Debug.Log("TJMain.FreshIcon"); }
        public void OpenIconUrl(TJDataItem item) { Debug.Log("TJMain.OpenIconUrl"); }
    }
}

namespace BelviNia.TJAndroid.Tools
{
    public class TJTools
    {
        public static TJTools Instance { get; } = new TJTools();

        /// <summary>Quits as the engine's Application.Quit does.</summary>
        public void QuitGame() { Application.Quit(); }
    }
}
