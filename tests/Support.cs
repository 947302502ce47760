using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The tests share the engine's static state, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the program afresh: a new engine, its own PlayerPrefs file, no ad service, and the
/// console captured so that what the game and the SDK log can be read.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    protected readonly StringWriter Log = new StringWriter();
    readonly string prefs = Path.GetTempFileName();

    protected GameTest()
    {
        File.Delete(prefs);
        Host.Reset();
        PlayerPrefs.path = prefs;
        TJCfg.adOpen = false;
        TJCfg.GetAdsRates().Clear();
        TestNetwork.calls.Clear();
        Console.SetOut(Log);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(prefs);
        Application.platform = RuntimePlatform.LinuxPlayer;
    }

    /// <summary>Builds a scene as its file would, loads it and runs the frame that loads it.</summary>
    protected static void Scene(string name, Action build)
    {
        Host.Scenes[name] = build;
        SceneManager.LoadScene(name);
        Host.Run(2);
    }

    protected static T Add<T>(string name, Transform parent = null) where T : Component
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent);
        return go.AddComponent<T>();
    }

    protected static GameObject Child(string name, Transform parent, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        go.SetActive(active);
        return go;
    }

    /// <summary>The GameManager as a scene holds it, with three tips of each kind.</summary>
    protected static GameManager Manager(GameManager.ProgramRunMode mode, int maxLevel = 10)
    {
        var game = Add<GameManager>("GameManager");
        game.programRunMode = mode;
        game.maxLevel = maxLevel;
        game.helpInfos = new List<string> { "h0", "h1", "h2" };
        game.helpInfosFail = new List<string> { "f0", "f1", "f2" };
        game.helpInfosPass = new List<string> { "p0", "p1", "p2" };
        return game;
    }

    protected static InfoWindow Toasts()
    {
        var info = Add<InfoWindow>("InfoWindow");
        info.prefab = Child("Toast", info.transform);
        Add<Text>("Text", info.prefab.transform);
        return info;
    }

    static System.Reflection.FieldInfo Field(object target, string field)
    {
        return target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
    }

    /// <summary>Sets a private serialized field, as the scene file would.</summary>
    protected static void Set(object target, string field, object value) { Field(target, field).SetValue(target, value); }

    protected static T Get<T>(object target, string field) { return (T)Field(target, field).GetValue(target); }

    /// <summary>A level scene: its GameManager, toasts, camera, LevelManager with its panels and the tip window.</summary>
    protected static LevelManager Level(GameManager.ProgramRunMode mode, int level, Action<GameManager> setup = null)
    {
        // A GameManager kept from an earlier scene goes on, as LevelSelect.LoadLevel leaves it.
        var game = GameObject.FindObjectOfType<GameManager>();
        if (game) game.programRunMode = mode;
        Scene("Level" + level.ToString("000"), () =>
        {
            game = game ? game : Manager(mode);
            game.curLevel = level;
            Toasts();
            Add<Camera>("Main Camera").gameObject.tag = "MainCamera";
            var prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);
            var manager = Add<LevelManager>("LevelManager");
            manager.timeScale = 1;
            var boom = Add<Effect.Boom>("Boom", prefabs.transform);
            boom.ShrinkBarCount = boom.BlockCount = 0;
            manager.Boom = boom.gameObject;
            manager.Pass = Child("Pass", manager.transform);
            manager.moneyGot = Add<Text>("MoneyGot", manager.Pass.transform);
            manager.Fail = Child("Fail", manager.transform, false);
            manager.Skip = Child("Skip", manager.transform, false);
            manager.MarkWindow = Child("MarkWindow", manager.transform, false);
            var help = Add<GameHelpInfoWindow>("GameHelpInfoWindow");
            help.text = Add<Text>("Text", help.transform);
            setup?.Invoke(game);
        });
        return SingleMono<LevelManager>.Instance;
    }

    /// <summary>The texts of the toasts shown so far.</summary>
    protected static List<string> Shown()
    {
        var list = new List<string>();
        foreach (var t in SingleMono<InfoWindow>.Instance.GetComponentsInChildren<Text>()) list.Add(t.text);
        return list;
    }

    /// <summary>Skins owned by the flags given, priced 100, 200, ..., each with three pictures.</summary>
    protected static GameManager.SkinInfo[] SkinsOf(params bool[] enabled)
    {
        var skins = new GameManager.SkinInfo[enabled.Length];
        for (int i = 0; i < skins.Length; i++)
            skins[i] = new GameManager.SkinInfo
            {
                Enable = enabled[i],
                price = 100 * (i + 1),
                icon = new Sprite(),
                pics = new[] { new Sprite { texture = new Texture() }, new Sprite(), new Sprite() },
            };
        return skins;
    }
}

/// <summary>An ad network as the SDK would hold one: ready for the types given, and answering each ad with the events given.</summary>
public class TestNetwork : TJAds.Api
{
    public TJAds.Tag adsTag = TJAds.Tag.channel;
    public List<TJAds.Type> ready = new List<TJAds.Type>();
    public List<VELMENEX.DevKit.EventType> answer = new List<VELMENEX.DevKit.EventType>();
    /// <summary>What the networks were asked, in order, by tag.</summary>
    public static readonly List<string> calls = new List<string>();

    public static TestNetwork On(params TJAds.Type[] ready)
    {
        var n = VELMENEX.DevKit.TJDK.GO.AddComponent<TestNetwork>();
        n.ready.AddRange(ready);
        return n;
    }

    public override float AdsCounter(TJAds.Type type) { return TJAds.Rate2Counter(type, adsTag); }
    public override bool ADReady(TJAds.Param param, TJAds.Type type) { return ready.Contains(type); }
    public override void RemoveAD(TJAds.Param param, TJAds.Type type) { calls.Add(adsTag + " remove " + type + " " + (int)param.place); }

    public override void ShowAD(TJAds.Param param, TJAds.Type type)
    {
        calls.Add(adsTag + " show " + type + " " + (int)param.place);
        foreach (var e in answer) param.cbi.Run(e);
    }
}
