using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using BelviNia.Rate;
/// <summary>
/// 游戏(辅助)设置;
/// </summary>
public class GameManager : SingleMonoDontDestroyOnLoad<GameManager>
{
    public enum ProgramRunMode
    {
        Game,//游戏;
        Game_SDKFunc,//游戏 有SDK功能;
        Game_Development//开发模式;
    }
    public RateApp.Channel channel;
    [NonSerialized]
    public int adsCdWait = 0;
    [NonSerialized]
    public int adsCdWaitCur = 0;
    public ProgramRunMode programRunMode = ProgramRunMode.Game_Development;
    public int maxLevel = 50;
    [NonSerialized]
    public int curLevel;

    [Serializable]
    public class SkinInfo
    {
        public Sprite icon;
        public Sprite[] pics;
        public int price;

        public bool Enable;
    }
    public SkinInfo[] skinInfosNoodle;//拥有
    public SkinInfo[] skinInfosWan;//拥有

    /// <summary>
    /// 该关卡失败次数计数; 达到 xx 次弹出提示;
    /// </summary>
    internal int failCount = 0;


    /// <summary>
    /// 游戏存储数据;
    /// </summary>
    [Serializable]
    public class GameSaveData
    {
        /// <summary>
        /// 通关数据;
        /// </summary>
        public List<LevelSaveInfo> levelSaveInfos;

        public int money = 0;//修改到 Property

        /// <summary>
        /// 获得金币; 修改后会执行自定义逻辑;
        /// </summary>
        public int Money
        {
            get
            {
                return money;
            }
            set
            {
                if (value == money)
                    return;
                money = value;
                MoneyChange?.Invoke(money);
            }
        }
        public event Action<int> MoneyChange;

        /// <summary>
        /// 允许好评
        /// </summary>
        public bool marked = false;
        public int markWait = 3;
        public int markWaitCur = 0;


        public List<bool> skinInfosNoodle;//拥有
        public int curSkinNoodle;
        public List<bool> skinInfosWan;//拥有
        public int curSkinWan;
        [SerializeField]
        bool voiceOn = true;
        public bool VoiceOn
        {
            get
            {
                return voiceOn;
            }
            set
            {
                voiceOn = value;
                VoiceSetChange?.Invoke(value);
            }
        }
        public event Action<bool> VoiceSetChange;

        public List<string> codeUsed = new List<string>();

        [Serializable]
        public class LevelSaveInfo
        {
            public int level;
            public bool Finish;
        }
    }
    public GameSaveData saveData;
    #region 游戏辅助信息
    private void LevelEnd()
    {
        ResetHelps();
    }
    /// <summary>
    /// 不应移除; 持久化层建议添加
    /// </summary>
    public void LevelFail()
    {
        failCount++;
        LevelEnd();
    }
    public void LevelPass()
    {
        failCount = 0;
        int gain = 10;
        if (programRunMode == ProgramRunMode.Game_Development)
        {
            gain = 500;
        }
        else
        {
            var info = saveData.levelSaveInfos.FirstOrDefault(q => q.level == curLevel);
            if (info == null || !info.Finish)
            {
                gain = 50;
            }
        }
        saveData.Money += gain;
        SingleMono<LevelManager>.Instance.moneyGot.text = "+" + gain;

        var aInfo = saveData.levelSaveInfos.FirstOrDefault(q => q.level == curLevel);
        if (aInfo != null)
        {
            aInfo.Finish = true;
        }
        else
        {
            saveData.levelSaveInfos.Add(
                new GameSaveData.LevelSaveInfo
                {
                    level = curLevel,
                    Finish = true
                });
        }
        Save();
        LevelEnd();
    }
    [ContextMenu("Reset")]
    /// <summary>
    /// 彻底初始化
    /// </summary>
    public void Reset()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
    }
    [ContextMenu("LevelAllUnLock")]
    public void LevelAllUnLock()
    {
        saveData.levelSaveInfos = new List<GameSaveData.LevelSaveInfo>(300);
        for (int i = 0; i < 300; i++)
        {
            saveData.levelSaveInfos.Add(
                new GameSaveData.LevelSaveInfo
                {
                    level = i + 1,
                    Finish = true
                });
        }
        Save();
    }
    [ContextMenu("Save")]
    public void Save()
    {
        PlayerPrefs.SetString(
            "SaveData",
            JsonUtility.ToJson(saveData));
        PlayerPrefs.Save();
    }
    [ContextMenu("Load")]
    public void Load()
    {
        string json = PlayerPrefs.GetString("SaveData");
        JsonUtility.FromJsonOverwrite(json, saveData);
        saveData.Money = saveData.Money;
    }
    #endregion
    /// <summary>
    /// 应放到处理变量前执行;
    /// </summary>
    void Awake()
    {
        base.Awake();
#if UNITY_ANDROID
        if (channel == RateApp.Channel.oppo)
        {
            adsCdWait = 2;
        }
        else
        {
            adsCdWait = 2;
        }
#else
        adsCdWait = 2;
#endif
        string saveJson = PlayerPrefs.GetString("SaveData");
        if (string.IsNullOrEmpty(saveJson))
        {
            saveData.skinInfosNoodle = skinInfosNoodle.Select(q => q.Enable).ToList();
            saveData.skinInfosWan = skinInfosWan.Select(q => q.Enable).ToList();
            if (programRunMode == ProgramRunMode.Game_Development
                || programRunMode == ProgramRunMode.Game)
                saveData.Money += 90000;
        }
        else
        {
            Load();
        }
    }

    public GameObject[] DevelopEnable;

    // Start is called before the first frame update
    IEnumerator Start()
    {
        LevelSelect.LevelMaxS = maxLevel;
        if (programRunMode == ProgramRunMode.Game_Development)
        {
            foreach (var item in DevelopEnable)
            {
                item.gameObject.SetActive(true);
            }
            LevelAllUnLock();
        }
        else
        {
            foreach (var item in DevelopEnable)
            {
                item.gameObject.SetActive(false);
            }
        }
        saveData.Money = saveData.Money;

        yield return new WaitForSecondsRealtime(0.5f);

        saveData.VoiceOn = saveData.VoiceOn;

        bgms = bgms.OrderBy(q => UnityEngine.Random.Range(0f, 1f)).ToList();
        SceneManager.sceneLoaded += (A, B) =>
        {
            if (coroutineReward == null)
                return;
            StopCoroutine(coroutineReward);
            coroutineReward = null;
        };
        SceneManager.sceneUnloaded += (A) =>
        {
            FreshHelpsImmediate_ = null;
        };
    }
    /// <summary>
    /// 切换皮肤;
    /// </summary>
    /// <param name="skin">皮肤编号</param>
    public void SetSkin(int skin, bool isNoodleSkin = true)
    {
        SkinInfo[] skinInfos;
        List<bool> skinList;
        if (!SkinEnable(skin,isNoodleSkin,out skinInfos,out skinList))
            return;
        if(isNoodleSkin)
        {
            saveData.curSkinNoodle = skin;
            SkinSelect.InstanceNoodle.OnSkinSelect(skin);
        }
        else
        {
            saveData.curSkinWan = skin;
            SkinSelect.InstanceWan.OnSkinSelect(skin);
        }
    }
    /// <summary>
    /// 购买皮肤;
    /// </summary>
    public bool BuySkin(int skin, bool isNoodleSkin = true)
    {
        SkinInfo[] skinInfos;
        List<bool> skinList;
        if (SkinEnable(skin, isNoodleSkin, out skinInfos, out skinList))
            return true;
        int price = skinInfos[skin].price;//价格
        if ((saveData.Money - price) < 0)
        {
            return false;
        }
        saveData.Money -= price;
        skinList[skin] = true;
        Save();
        return true;
    }
    public SkinInfo UnLockSkinRandom(bool noodleSkin=true)
    {
        SkinEnable(noodleSkin?skinInfosNoodle.Length-1: skinInfosWan.Length - 1, noodleSkin,out var skinInfos, out var skinList);
        if (!skinList.Contains(false))
        {
            return null;
        }
        List<int> noUnlock = new List<int>();
        for (int i = 0; i < skinList.Count; i++)
        {
            if (!skinList[i])
                noUnlock.Add(i);
        }
        int skin = noUnlock[UnityEngine.Random.Range(0, noUnlock.Count)];
        skinList[skin] = true;
        return skinInfos[skin];
    }

    bool SkinEnable(int skin,bool isNoodleSkin,out SkinInfo[] skinInfos,out List<bool> skinList)
    {
        if (isNoodleSkin)
        {
            skinInfos = skinInfosNoodle;
            skinList = saveData.skinInfosNoodle;
        }
        else
        {
            skinInfos = skinInfosWan;
            skinList = saveData.skinInfosWan;
        }
        if (skin >= skinList.Count)
        {
            for (int i = skinList.Count; i <= skin; i++)
            {
                skinList.Add(false);
            }
        }
        return skinList[skin];
    }

    public void Update()
    {

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            ZenleLor.Quit();
        }
    }
    [SerializeField]
    AudioSource clickAudio;
    [SerializeField]
    [ArrayEx]
    List<AudioClip> bgms;
    int curBgm = 0;

    /// <summary>
    /// 点击声音
    /// </summary>
    public void ClickAudioPlay()
    {
        if (!saveData.VoiceOn)
            return;
        clickAudio.Play();
    }
    public void ChangeBgm()
    {
        curBgm++;
        if (curBgm >= bgms.Count)
        {
            curBgm = 0;
        }
        AudioSource bgmAudio = GetComponent<AudioSource>();
        bgmAudio.clip = bgms[curBgm];
        bgmAudio.Play();
    }

    #region 激励广告
    Coroutine coroutineReward;
    /// <summary>
    /// 必须在 下一帧 开始执行
    /// 还原后执行;
    /// </summary>
    /// <param name="c"></param>
    public void Reward(IEnumerator c)
    {
        if (coroutineReward != null)
        {
            return;
        }
        coroutineReward = StartCoroutine(c);
    }
    #endregion

    #region 提示
    public List<string> helpInfos;
    public List<string> helpInfosFail;
    public List<string> helpInfosPass;

    int helpInfoCurPass;
    int helpInfoCur;
    int helpInfoCurFail;

    /// <summary>
    /// 将获取提示信息的 信息可用性检查 控制权移交给  提示信息;
    /// 逻辑是随机的;
    /// </summary>
    /// <returns></returns>
    public string GetHelpInfo()
    {
        return helpInfos[HelpInfoCur];
    }
    public string GetHelpInfoFail()
    {
        return helpInfosFail[HelpInfoCurFail];
    }
    public string GetHelpInfoPass()
    {
        return helpInfosPass[HelpInfoCurPass];
    }
    /// <summary>
    /// 依据规则确定提示信息;
    /// </summary>
    public int HelpInfoCur
    {
        get
        {
            helpInfoCur++;
            if (helpInfoCur >= helpInfos.Count)
            {
                helpInfoCur = 0;
            }
            return helpInfoCur;
        }
    }
    public int HelpInfoCurFail
    {
        get
        {
            helpInfoCurFail++;
            if (helpInfoCurFail >= helpInfosFail.Count)
            {
                helpInfoCurFail = 0;
            }
            return helpInfoCurFail;
        }
    }
    public int HelpInfoCurPass
    {
        get
        {
            helpInfoCurPass++;
            if (helpInfoCurPass >= helpInfosPass.Count)
            {
                helpInfoCurPass = 0;
            }
            return helpInfoCurPass;
        }
    }
    #endregion
    void ResetHelps()
    {
        WanSizeOffset = 0;
        gameSpeedOffset = 0;
    }
    public event Action FreshHelpsImmediate_;
    public void FreshHelpsImmediate()
    {
        FreshHelpsImmediate_?.Invoke();
    }

    #region 修正单位;辅助设置 游戏原设备 1080 2340;
    /// <summary>
    /// 碗缩放
    /// </summary>
    [NonSerialized]
    public float WanSizeOffset;
    /// <summary>
    /// 游戏速度修正 默认:1ed;
    /// </summary>
    [NonSerialized]
    public float gameSpeedOffset;
    public float WanSize { get { return 1 + WanSizeOffset; } }
    public float GameSpeed { get { return 1 + gameSpeedOffset; } }

    #endregion

    #region realtimeReady
    Dictionary<string, float> realTimeReadyDic = new Dictionary<string, float>();
    public bool realTimeReady(string name, float tWait)
    {

        if (!realTimeReadyDic.ContainsKey(name))
        {
            realTimeReadyDic.Add(name, Time.unscaledTime);
            return true;
        }
        if (Time.unscaledTime - realTimeReadyDic[name] > tWait)
        {
            realTimeReadyDic[name] = Time.unscaledTime;
            return true;
        }
        return false;

    }
    [ContextMenu("Test")]
    public void Test()
    {
        print(realTimeReady("Test", 10));
        print( Time.unscaledTime-realTimeReadyDic["Test"]);
    }
    #endregion
}
