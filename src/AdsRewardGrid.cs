/*
 * One reward card. It shows its money and skin counts, flips between a back child and its front
 * children, and grants its reward, through a rewarded video when adsNeed is set. GetReward hands
 * the ProcessReward coroutine to GameManager.Reward. That coroutine waits for the ad result before
 * it adds money and unlocks skins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class AdsRewardGrid : MonoBehaviour {
    public Image AdsIcon;
    public Text textMoney;
    public Text textNoodleSkinCount;
    public Text textWanSkinCount;
    [Space(10)]//背面
    public Transform Bac;
    public AdsRewardX.Reward rewardData;
    public void SetData(AdsRewardX.Reward rewardData_)
    {
        rewardData = rewardData_;
        if (textMoney)
        {
            textMoney.text = rewardData_.Money.ToString();
        }
        // Counts are written only when above 1, so a count of 0 or 1 leaves the prefab's text
        // unchanged.
        if (textNoodleSkinCount && rewardData_.noodleSkinCount > 1)
        {
            textNoodleSkinCount.text = rewardData_.noodleSkinCount.ToString();
        }
        if (textWanSkinCount && rewardData_.WanSkinCount > 1)
        {
            textWanSkinCount.text = rewardData_.WanSkinCount.ToString();
        }
        // AdsIcon is only ever disabled here and never enabled, so when an ad is needed the icon
        // keeps its prefab state.
        if (!rewardData_.adsNeed)
            AdsIcon.enabled = false;
    }
    public void Trun(bool ToBack)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            var t = transform.GetChild(i);
            // Bac must be a direct child for its sibling index to match. ToBack true shows only
            // Bac, and false shows every other child and hides Bac.
            if (i == Bac.GetSiblingIndex())
            {
                t.gameObject.SetActive(ToBack);
            }else{
                t.gameObject.SetActive(!ToBack);
            }
        }
    }
    public void GetReward(){
        // 最简答的处理
        SingleMono<GameManager>.Instance.Reward(ProcessReward());
    }
    IEnumerator ProcessReward()
    {
        bool giveReward = true;
        if (rewardData.adsNeed)
        {
            giveReward = false;
            // null means no callback has fired yet, and true or false holds the ad result.
            bool? finish= null;
            TJAds.Param p = new TJAds.Param ();
            p.cbi.Add (VELMENEX.DevKit.EventType.发放奖励, () =>
            {
                finish = true;
            });
            p.cbi.Add (VELMENEX.DevKit.EventType.不发奖励, () =>
            {
                finish = false;
            });
            p.cbi.Add (VELMENEX.DevKit.EventType.没有广告, () =>
            {
                SingleMono<InfoWindow>.Instance.ShowInfo ("广告没有准备好");
                finish = false;
            });
            TJAds.ShowReward (p);

            // Waits frame by frame until a reward, no-reward or no-ad callback sets finish.
            while (!finish.HasValue)
            {
                yield return null;
            }
            if (finish.Value)
            {
                giveReward = true;
            }
        }
        // A skipped, failed or missing ad ends the coroutine without giving anything.
        if (!giveReward)
            yield break;
        // 让玩家获取奖励
        SingleMono<GameManager>.Instance.saveData.Money += rewardData.Money;
        // Each loop unlocks one random skin per count, with true for noodle skins and false for
        // the other kind. Save is not called in this coroutine.
        for (int i = 0; i < rewardData.noodleSkinCount; i++)
        {
            SingleMono<GameManager>.Instance.UnLockSkinRandom(true);
        }
        for (int i = 0; i < rewardData.WanSkinCount; i++)
        {
            SingleMono<GameManager>.Instance.UnLockSkinRandom(false);
        }
    }
}
