/*
 * Chooses and shows ads across several registered ad providers, weighting each by configured
 * rates. Providers derive from Api and report whether they are ready. ShowAds gathers the ready
 * providers and sorts them by an accumulated count. QueueShowAd then tries them in order, moving
 * to the next when one raises 没有广告. Each 曝光 raises that provider's count by its counter, so
 * providers with a smaller rate share come first less often. Requests run only on Android and iOS,
 * and non-reward types stop when freeAd is false.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VELMENEX.DevKit;
using VELMENEX.DevKit.APP;
using EventType = VELMENEX.DevKit.EventType;

public static class TJAds
{
    public enum Type
    {
        banner,
        normal,
        reward1,
        reward2,
        reward3,
    }

    public enum Place
    {
        LEFT = 3,
        RIGHT = 5,
        CENTER = 17,
        TOP = 48,
        BOTTOM = 80,
    }

    public enum Tag
    {
        channel,
        gdt,
        ttad,
    }

    /// <summary>
    /// The options for one request. cbi holds the event handlers that the providers and this class
    /// run.
    /// </summary>
    public class Param
    {
        public string id;
        public Place place;
        public CallbackInfo cbi = new CallbackInfo();
        public bool extraAd = true;
        public bool template = true;
    }

    /// <summary>
    /// Base class for a provider. The defaults report never ready and show nothing, so a working
    /// provider overrides them.
    /// </summary>
    public class Api : KBI<Api>
    {
        public virtual float AdsCounter(Type type)
        {
            return Rate2Counter(type, Tag.channel);
        }
        public virtual bool ADReady(TJAds.Param param, Type type)
        {
            return false;
        }
        public virtual void ShowAD(TJAds.Param param, Type type)
        {
        }
        public virtual void RemoveAD(TJAds.Param param, Type type)
        {
        }
    }

    /// <summary>
    /// Turns configured rates into the amount a provider's count grows per 曝光. Keys are "type|tag",
    /// and total sums every rate for this type. For example, banner|gdt 3 and banner|ttad 1 give a
    /// total of 4, so gdt gets 4/3 and ttad gets 4. No rates for the type returns 1, a zero or
    /// missing rate for the tag returns -1, and a tag holding the whole total returns 0.
    /// </summary>
    public static float Rate2Counter(Type type, Tag tag)
    {
        var dic = TJCfg.GetAdsRates();
        var total = 0f;
        var now = 0f;
        foreach (var item in dic)
        {
            var adsKey = item.Key.Split('|');
            if (adsKey.Length > 0 && adsKey[0] == type.ToString())
            {
                total += item.Value;
            }
        }
        if (total == 0)
            return 1;

        var adsKey2 = type.ToString() + "|" + tag.ToString();
        if (dic.ContainsKey(adsKey2))
        {
            now = dic[adsKey2];
        }

        if (now == 0)
            return -1;
        if (now == total)
            return 0;
        return total / now;
    }

    /// <summary>
    /// A provider's count for one ad type, kept in the static AdsDic under "type:instance id". The
    /// count lasts across requests, and an unknown key reads as 0.
    /// </summary>
    class AdsCount
    {
        private string type;
        public Api ads;
        public AdsCount(string type, Api ads)
        {
            this.type = type;
            this.ads = ads;
        }
        public float count
        {
            get
            {
                var key = type + ":" + ads.GetInstanceID();
                if (AdsDic.ContainsKey(key))
                    return AdsDic[key];
                return 0;
            }
            set
            {
                var key = type + ":" + ads.GetInstanceID();
                AdsDic[key] = value;
            }
        }
    }
    static Dictionary<string, float> AdsDic = new Dictionary<string, float>();

    /// <summary>
    /// The provider that showed the last banner, so RemoveBanner asks that same provider to remove
    /// it.
    /// </summary>
    private static Api lastBannerApi;

    private static List<AdsCount> ReadyAds(Param param, Type type)
    {
        var apis = TJDK.GetComponentsWithInit<Api>();
        var readyAds = new List<AdsCount>();
        foreach (var item in apis)
        {
            var ready = item.ADReady(param, type);
            Debug.LogWarning(item.GetType() + " ready = " + ready);
            if (ready)
            {
                var readyAd = new AdsCount(type.ToString(), item);
                // A counter of 0 forces the count to -1 so the provider sorts first. A counter of
                // -1 forces it to 999 so it sorts last. Both overwrite the stored count.
                var counter = item.AdsCounter(type);
                if (counter == 0)
                    readyAd.count = -1;
                if (counter == -1)
                    readyAd.count = 999;
                readyAds.Add(readyAd);
            }
        }
        return readyAds;
    }

    private static void ShowAds(Param param, Type type)
    {
        // Reward types always go ahead; every other type returns early when freeAd is false.
        switch (type)
        {
            case Type.reward1:
            case Type.reward2:
            case Type.reward3:
                break;
            default:
                if (!freeAd)
                {
                    Debug.Log("freeAd = " + freeAd);
                    return;
                }
                break;
        }
        var readies = ReadyAds(param, type);
        // Sorts ascending by count, so the provider with the lowest count is tried first.
        readies.Sort(delegate (AdsCount a, AdsCount b)
        {
            if (a.count > b.count)
            {
                return 1;
            }
            else if (a.count < b.count)
            {
                return -1;
            }
            return 0;
        });
        foreach (var item in readies)
        {
            Debug.LogWarning(item.ads.GetType() + " = " + item.count);
        }
        QueueShowAd(readies, param, type);
    }

    static void QueueShowAd(List<AdsCount> readies, Param param, Type type)
    {
        if (readies.Count > 0)
        {
            var one = readies[0];
            readies.RemoveAt(0);
            // Keeps the handlers as they were before this attempt. A retry then starts from them
            // instead of carrying the 曝光 handler of a provider that did not show.
            var callback = param.cbi.Clone();
            // A negative counter adds 999, which pushes the provider to the back for later
            // requests.
            param.cbi.Add(EventType.曝光, () =>
            {
                var counter = one.ads.AdsCounter(type);
                one.count += counter < 0 ? 999 : counter;
                Debug.LogWarning(one.ads.GetType() + " 曝光 counter = " + counter);
            });
            // The saved handlers are restored and the next ready provider is tried, until the list
            // runs out.
            param.cbi.Set(EventType.没有广告, () =>
            {
                param.cbi = callback;
                QueueShowAd(readies, param, type);
            });
            Debug.LogWarning(one.ads.GetType() + " show ad");
            switch (type)
            {
                case Type.banner:
                    lastBannerApi = one.ads;
                    break;
            }
            one.ads.ShowAD(param, type);
        }
        else
        {
            Debug.LogWarning(type + " no ads");
            // With no provider left, the caller's own 没有广告 handler runs.
            param.cbi.Run(EventType.没有广告);
        }
    }

    public static void ShowBanner()
    {
        TJAds.ShowBanner(new Param());
    }

    public static void ShowBanner(TJAds.Param param)
    {
        Debug.LogWarning("TJAds.ShowBanner");
        // Any earlier banner is removed before a new one is requested.
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
            case RuntimePlatform.IPhonePlayer:
                RemoveBanner(param);
                ShowAds(param, Type.banner);
                break;
        }
    }

    public static void RemoveBanner()
    {
        RemoveBanner(new Param { place = (Place)((int)Place.BOTTOM | 1) });
    }

    public static void RemoveBanner(TJAds.Param param)
    {
        Debug.LogWarning("TJAds.RemoveBanner");
        if (lastBannerApi != null)
        {
            lastBannerApi.RemoveAD(param, Type.banner);
            lastBannerApi = null;
        }
    }

    public static bool NormalReady()
    {
        return NormalReady(new Param());
    }

    public static bool NormalReady(TJAds.Param param)
    {
        return ReadyAds(param, Type.normal).Count > 0;
    }

    public static void ShowNormal()
    {
        ShowNormal(new Param());
    }

    public static void ShowNormal(TJAds.Param param)
    {
        Debug.LogWarning("TJAds.ShowNormal");
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
            case RuntimePlatform.IPhonePlayer:
                ShowAds(param, Type.normal);
                break;
        }
    }

    public static bool RewardReady()
    {
        return RewardReady(new Param());
    }

    /// <summary>
    /// True when any of the three reward types has a ready provider.
    /// </summary>
    public static bool RewardReady(TJAds.Param param)
    {
        return
            ReadyAds(param, Type.reward1).Count > 0 ||
            ReadyAds(param, Type.reward2).Count > 0 ||
            ReadyAds(param, Type.reward3).Count > 0;
    }

    public static void ShowReward()
    {
        ShowReward(new Param());
    }

    /// <summary>
    /// Tries reward1, then reward2 when 没有广告 fires, then reward3. The 没有广告 handler held before the
    /// call runs only if all three fail. Each nested handler installs the next fallback before
    /// starting its own request. With extraAd set, 关闭 also calls ShowNormal. On other platforms the
    /// 发放奖励 handlers run at once.
    /// </summary>
    public static void ShowReward(TJAds.Param param)
    {
        Debug.LogWarning("TJAds.ShowReward");
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
            case RuntimePlatform.IPhonePlayer:
                {
                    var callback = param.cbi.Clone();
                    if (param.extraAd)
                    {
                        param.cbi.Add(EventType.关闭, () => ShowNormal());
                    }
                    param.cbi.Set(EventType.没有广告, () =>
                    {
                        param.cbi.Set(EventType.没有广告, () =>
                        {
                            param.cbi.Set(EventType.没有广告, () =>
                            {
                                callback.Run(EventType.没有广告);
                            });
                            ShowAds(param, Type.reward3);
                        });
                        ShowAds(param, Type.reward2);
                    });
                    ShowAds(param, Type.reward1);
                }
                break;
            default:
                param.cbi.Run(EventType.发放奖励);
                break;
        }
    }

    /// <summary>
    /// Stored as a string in PlayerPrefs; with nothing saved it reads as true.
    /// </summary>
    public static bool freeAd
    {
        get
        {
            return bool.Parse(PlayerPrefs.GetString("TJAds.freeAd", bool.TrueString));
        }
        set
        {
            PlayerPrefs.SetString("TJAds.freeAd", value.ToString());
        }
    }

    static CallbackInfo wakeUpActions = new CallbackInfo();

    /// <summary>
    /// Runs the actions registered with RegisterWakeUpAction, which are all added under key 0.
    /// </summary>
    public static void OnWakeUp()
    {
        wakeUpActions.Run(0);
    }

    public static void RegisterWakeUpAction(System.Action action)
    {
        wakeUpActions.Add(0, action);
    }
}
