/*
 * Fills every slot in adsRewardGrids with a randomly chosen reward card and animates a blade (Dao)
 * onto the card the player picks. Start picks each reward by cumulative Chance and decides per
 * card whether an ad is required. AniDao stores the picked grid, and GetRewardFromDaoSelect later
 * claims that grid, so AniDao must run first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

using UnityEngine.UI;
public class AdsRewardX : MonoBehaviour
{
    [Serializable]
    public class Reward
    {
        public AdsRewardGrid Icon;
        public int Money;
        public int noodleSkinCount;
        public int WanSkinCount;
        public int Chance = 10;
        [NonSerialized]
        //模拟广告需要
        public bool adsNeed = true;
        public Reward Clone()
        {
            // Shallow copy: the numbers and the flag are copied, and the Icon prefab reference is
            // shared.
            return (Reward)MemberwiseClone();
        }
    }
    [ArrayEx]
    public Transform[] adsRewardGrids;
    public Reward[] rewardsList;
    public GameObject Dao;
    public AdsRewardGrid selectReward;
    public float NoAdsChance = 0.1f;
    void Start()
    {
        // 确定取得的奖励
        int maxChance = rewardsList[rewardsList.Length - 1].Chance;
        foreach (var q in adsRewardGrids)
        {
            int selectChance = UnityEngine.Random.Range(0, maxChance);
            // Each slot gets its own clone, so setting adsNeed does not change the shared list
            // entry.
            var reward_ = rewardsList.First(r => r.Chance > selectChance).Clone();
            // With NoAdsChance 0.1, about one card in ten needs no ad.
            reward_.adsNeed = UnityEngine.Random.Range(0, 1f) > NoAdsChance;
            var grid = Instantiate(reward_.Icon);
            grid.transform.SetParent(q);
            grid.gameObject.SetActive(true);
            grid.SetData(reward_);
            grid.transform.localScale = Vector3.one;
            grid.transform.localPosition = Vector3.zero;
        }
    }
    public void TrunAllGrid(bool toBack)
    {
        var grids = transform.GetComponentsInChildren<AdsRewardGrid>(false);
        foreach (var g in grids)
        {
            g.Trun(toBack);
        }
    }
    public void GetRewardFromDaoSelect()
    {
        selectReward.GetReward();
    }
    public void AniDao(AdsRewardGrid adsG)
    {
        this.selectReward = adsG;
        StartCoroutine (AniDaoProcess(adsG));
    }
    IEnumerator AniDaoProcess(AdsRewardGrid adsG)
    {
        Transform t = adsG.transform;
        Dao.GetComponent<Mask>().enabled = false;
        var rt = Dao.GetComponent<RectTransform>();
        rt.GetComponent<People.People_T_Event>().Launch();
        Vector2 p1 = rt.anchoredPosition;
        Vector2 p2 = p1 + Vector2.up * 300;
        float T = 0;
        // First the blade rises 300 anchored units over one unscaled second.
        while (T < 1)
        {
            rt.anchoredPosition = Vector2.Lerp(p1, p2, T / 1f);
            yield return null;
            T += Time.unscaledDeltaTime;
        }
        // 计算目标点位置
        Vector3 daorg = Dao.transform.position;
        Dao.transform.position = t.transform.position;
        // 加入刀片的偏移计算
        rt.anchoredPosition += Vector2.up * 40;
        Vector3 daod = Dao.transform.position;
        Dao.transform.position = daorg;
        // 回到目标点
        float T2 = 0;
        while (T2 < 0.5f)
        {
            Dao.transform.position = Vector3.Lerp(daorg, daod, T2 / 0.5f);
            yield return null;
            T2 += Time.unscaledDeltaTime;
        }
        Dao.GetComponent<Mask>().enabled = true;
    }
}
