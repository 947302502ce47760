// The start: plays Unity's part. It registers the scenes the run loads, building in code the objects each
// scene would hold, then loads the menu and runs frames. Progress is saved in PlayerPrefs.json beside the
// program, so the next run goes on from it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    /// <summary>
    /// Creates a named object, parents it only when a parent is given, and returns the T added to
    /// it, so the scene builders can set its fields in the same expression. Objects made while a
    /// scene is being built wake only after the build ends, so these fields are set before any
    /// Awake runs.
    /// </summary>
    static T Add<T>(string name, Transform parent = null) where T : Component
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Makes a plain child used as an on/off marker. Its activeSelf is what Grid and the later
    /// checks read back, and an inactive one keeps its whole subtree asleep.
    /// </summary>
    static GameObject Marker(string name, Transform parent, bool active)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Runs as the GameMenu scene's builder. Everything made here is created before any Awake, and
    /// it is destroyed on the next single-mode load unless it has been moved to DontDestroyOnLoad.
    /// </summary>
    static void BuildMenu()
    {
        var game = Add<GameManager>("GameManager");
        game.programRunMode = GameManager.ProgramRunMode.Game_SDKFunc;
        game.maxLevel = 10;
        game.helpInfosPass = new List<string> { "提示: 拖动碗接住面条", "提示: 通关可得鸡蛋币", "提示: 商店里有新皮肤" };
        game.saveData.levelSaveInfos.Add(new GameManager.GameSaveData.LevelSaveInfo { level = 1 });

        var info = Add<InfoWindow>("InfoWindow");
        info.prefab = Marker("Toast", info.transform, true);
        Add<Text>("Text", info.prefab.transform);

        // The coin label's Text sits on its own object, and Main reads it back at the end.
        Add<Money>("Money").text = Add<Text>("MoneyText");
        var tap = Add<TapStart>("TapStart");
        tap.text = tap.gameObject.AddComponent<Text>();

        var select = Add<LevelSelect>("LevelSelect");
        var icon = Add<LevelIcon>("LevelIcon", select.transform);
        icon.gameObject.AddComponent<Button>();
        Add<Text>("Number", icon.transform);
        icon.FinishOn = new[] { Marker("Finished", icon.transform, false) };
        icon.FinishOff = new[] { Marker("Unfinished", icon.transform, true) };
        icon.Cur = new[] { Marker("Current", icon.transform, false) };
        icon.gameObject.AddComponent<People.People_T_Event>();
        icon.gameObject.AddComponent<People.PeopleEvent>();
        // Inactive, the template icon is skipped by the default GetComponentsInChildren that Grid
        // uses, so only active icons under LevelSelect are listed.
        icon.gameObject.SetActive(false);
        select.LevelIconPrefab = icon;
    }

    /// <summary>
    /// Shared by all ten level scenes, so every level gets the same camera, bowl, noodle and goal.
    /// </summary>
    static void BuildLevel()
    {
        var camera = Add<Camera>("Main Camera");
        camera.gameObject.tag = "MainCamera";
        // Camera.main finds this camera by its MainCamera tag. The stub maps a screen point to the
        // camera's position plus pixels divided by 100, so the pixel (540, 1170) lands on world
        // (0, 0).
        camera.transform.position = new Vector3(-5.4f, -11.7f, -10);

        var prefabs = new GameObject("Prefabs");
        // Inactive, this parent keeps the Boom template asleep, because waking skips objects that
        // are not active in the hierarchy.
        prefabs.SetActive(false);
        var boom = Add<Effect.Boom>("Boom", prefabs.transform);
        boom.ShrinkBarCount = boom.BlockCount = 0;

        var level = Add<LevelManager>("LevelManager");
        level.timeScale = 1;
        level.Boom = boom.gameObject;
        level.Pass = Marker("Pass", level.transform, true);
        level.Pass.AddComponent<UIHelpFunc>();
        level.moneyGot = Add<Text>("MoneyGot", level.Pass.transform);
        level.Fail = Marker("Fail", level.transform, false);
        level.Skip = Marker("Skip", level.transform, false);
        level.MarkWindow = Marker("MarkWindow", level.transform, false);

        var help = Add<GameHelpInfoWindow>("GameHelpInfoWindow");
        help.text = Add<Text>("Text", help.transform);
        Add<Text>("ShowLevel").gameObject.AddComponent<ShowLevel>().Head = "Level ";

        var bowl = Add<Rigidbody2D>("Wan");
        bowl.transform.position = new Vector3(0, -5, 0);
        bowl.gameObject.AddComponent<Player>();

        var noodle = Add<Noodle>("Noodle");
        noodle.gameObject.tag = "Noodle";
        noodle.gameObject.AddComponent<Collider2D>();
        // Makes three points, P0 to P2, under the noodle; the next line places them at y 4, 3 and
        // 2.
        noodle.points = Enumerable.Range(0, 3).Select(i => Marker("P" + i, noodle.transform, true).transform).ToArray();
        for (int i = 0; i < 3; i++) noodle.points[i].position = new Vector3(0, 4 - i, 0);
        Marker("Tail", noodle.transform, true).transform.position = new Vector3(0, 2, 0);

        Add<GamePass>("Goal").gameObject.AddComponent<Collider2D>();
    }

    /// <summary>
    /// Lists each active icon as finished, current or locked, checking its first Finished marker
    /// before its first Current one.
    /// </summary>
    static string Grid()
    {
        var icons = UnityEngine.Object.FindObjectOfType<LevelSelect>().GetComponentsInChildren<LevelIcon>();
        return string.Join(" ", icons.Select(i => i.name + ":" + (i.FinishOn[0].activeSelf ? "finished" : i.Cur[0].activeSelf ? "current" : "locked")));
    }

    static void Main()
    {
        Host.Scenes["GameMenu"] = BuildMenu;
        // ToString("000") pads the number, so the scene names run from Level001 to Level010.
        for (int l = 1; l <= 10; l++) Host.Scenes["Level" + l.ToString("000")] = BuildLevel;

        UnityEngine.SceneManagement.SceneManager.LoadScene("GameMenu");
        // The load queued above is built at the end of the first frame. The remaining frames, one
        // second at the default 1/60 s, run the menu's Starts, Updates and due coroutines.
        Host.Run(60);
        Console.WriteLine("== grid: " + Grid());
        var tap = UnityEngine.Object.FindObjectOfType<TapStart>();
        Console.WriteLine("== tap to start: " + tap.text.text);

        tap.loadLevelToMax();
        // A scene load queued during the first frame is built at its end, and its Starts run in
        // the second. If no Player exists afterwards, no level scene is up.
        Host.Run(2);
        if (UnityEngine.Object.FindObjectOfType<Player>() == null)
        {
            Console.WriteLine("== every level is finished");
            return;
        }
        var bowl = UnityEngine.Object.FindObjectOfType<Player>().transform;
        Console.WriteLine("== " + UnityEngine.Object.FindObjectOfType<ShowLevel>().GetComponent<Text>().text + ", bowl at " + bowl.position);
        // With the camera at (-5.4, -11.7), this press maps to world (0, 0) and the move below to
        // (2, -1.7). That is a drag of 2 units right and 1.7 down.
        Input.mousePosition = new Vector3(540, 1170, 0);
        Input.SetKey(KeyCode.Mouse0, true);
        Host.Run(1);
        Input.mousePosition = new Vector3(740, 1000, 0);
        Host.Run(1);
        // The release makes GetKeyUp true during the next frame that runs.
        Input.SetKey(KeyCode.Mouse0, false);
        Console.WriteLine("== dragged the mouse by (200, -170) pixels: bowl at " + bowl.position);

        var noodle = UnityEngine.Object.FindObjectOfType<Noodle>();
        // Plays the physics engine's part: OnTriggerEnter2D is called on each behaviour of the
        // goal, with the noodle's collider as the argument.
        UnityEngine.Object.FindObjectOfType<GamePass>().gameObject.SendMessage("OnTriggerEnter2D", noodle.GetComponent<Collider2D>());
        // 90 frames of 1/60 s give one and a half seconds of game time at time scale 1.
        Host.Run(90);
        var level = SingleMono<LevelManager>.Instance;
        var game = SingleMono<GameManager>.Instance;
        Console.WriteLine("== pass panel shown: " + level.Pass.activeSelf + ", " + level.moneyGot.text + ", coins " + game.saveData.Money);
        Console.WriteLine("== tip: " + SingleMono<GameHelpInfoWindow>.Instance.text.text);

        // Loads the menu through the pass panel's UIHelpFunc, then runs a second of frames so the
        // rebuilt grid and labels can be compared with the first printout.
        level.Pass.GetComponent<UIHelpFunc>().LoadScene("GameMenu");
        Host.Run(60);
        Console.WriteLine("== grid: " + Grid());
        Console.WriteLine("== tap to start: " + UnityEngine.Object.FindObjectOfType<TapStart>().text.text + ", coin label " + UnityEngine.Object.FindObjectOfType<Money>().text.text);
    }
}
