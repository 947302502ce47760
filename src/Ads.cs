/*
 * Keeps a persistent icon ad and its companion image (hutui) in step with the loaded scene, and
 * shows a bottom banner outside the menu. Start sets up the SDK, subscribes to scene loads, runs
 * the scene handler for "GameMenu" by hand and then starts an endless banner loop. In the menu,
 * loadDelay calls Show and retries it until the icon is active; any other scene calls Close and
 * stops that retry. Show and Close both hide the two images first, so each call rebuilds the
 * visible state from scratch. Click opens the data item stored by the last Show that found an
 * icon.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using BelviNia.TJAndroid.TJMiniAd;

public class Ads : SingleMonoDontDestroyOnLoad<Ads>
{
    public Image icon;
    public Image hutui;
    private TJDataItem iconDataItem;
    public int bannerCdTime = 25;
    void Start()
    {
        TJSDKBase.Instance.Setup();
        Debug.Log (VELMENEX.DevKit.TJDK.GO);
        if (SingleMono<GameManager>.Instance.programRunMode == GameManager.ProgramRunMode.Game_Development || TJCfg.adOpen)
        {
            icon.gameObject.SetActive(false);
            hutui.gameObject.SetActive(false);
        }
        SceneManager.sceneLoaded += (a, b) =>
        {
            SceneManager_sceneLoaded (a.name);
        };
        // The menu is handled here directly, because the subscription above only reacts to scenes
        // loaded after it.
        SceneManager_sceneLoaded ("GameMenu");
        StartCoroutine (bannerUpdate ());
    }
    IEnumerator bannerUpdate()
    {
        while (true)
        {
            yield return StartCoroutine (showBannerProcess ());
            // Each cycle shows the banner once and then waits bannerCdTime real seconds, so with
            // the default of 25 the banner is re-shown about every 26 seconds or more.
            yield return new WaitForSecondsRealtime (bannerCdTime);
        }
    }
    IEnumerator showBannerProcess()
    {
        bool finishShow = false;
        // Polls once per real second and finishes only once the active scene is not the menu, so
        // no banner is shown while the menu stays open.
        while (!finishShow)
        {
            if (SceneManager.GetActiveScene ().name != "GameMenu")
            {
                // 隐藏旧的Banner
                TJAds.RemoveBanner ();
                TJAds.ShowBanner (new TJAds.Param () { place = TJAds.Place.BOTTOM });
                finishShow = true;
            }
            yield return new WaitForSecondsRealtime (1);
        }
    }
    Coroutine loadDelay_;
    void SceneManager_sceneLoaded(string n)
    {
        if (n == "GameMenu")
        {
            loadDelay_ = StartCoroutine (loadDelay());
            TJAds.RemoveBanner (new TJAds.Param ());
        }
        else
        {
            // 关闭图标按钮
            this.Close();
            // 取消图标的加载
            if (loadDelay_ != null)
                StopCoroutine (loadDelay_);
        }
    }
    IEnumerator loadDelay()
    {
        // 显示
        this.Show ();
        // 重试
        while (!this.icon.gameObject.activeSelf)
        {
            yield return new WaitForSecondsRealtime (2);
            this.Show();
        }
    }
    public void Show()
    {
        this.icon.gameObject.SetActive(false);
        this.hutui.gameObject.SetActive(false);
        // 显示与不显示
        if (TJMain.Instance.isIconReady() && TJCfg.adOpen)
        {
            this.icon.gameObject.SetActive (true);
            iconDataItem = TJMain.Instance.GetIconData ();
            this.icon.sprite = iconDataItem.iconSprite;
            // 如果图标通过判定
            TJMain.Instance.ShowIconEvent ();
        }
        else
        {
            this.Close ();
        }
        if (TJCfg.adOpen)
        {
            // The companion image depends only on adOpen, so it can be visible while the icon
            // stays hidden.
            this.hutui.gameObject.SetActive (true);
        }
    }
    public void Close()
    {
        this.icon.gameObject.SetActive(false);
        this.hutui.gameObject.SetActive(false);
        // Close also refreshes the icon ad data, so each Close, including the one Show makes when
        // no icon is ready, requests a new icon.
        TJMain.Instance.FreshAdData (ADTYPE.icon);
        TJMain.Instance.FreshIcon ();
    }
    // 图标按钮点击响应
    public void Click()
    {
        TJMain.Instance.OpenIconUrl(iconDataItem);
    }
}
