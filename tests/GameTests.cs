/*
 * Builds the menu scene through Scene and Manager, then checks the GameManager's save round trip,
 * the run modes and the level grid. Menu fills the scene with two level records and a
 * development-only object and returns the singleton. The save is expected to outlive Host.Reset,
 * which lets a second Menu call read what the first one saved; game.Reset clears it again. The
 * grid tests add a LevelSelect whose inactive icon template is copied once per level.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Mode = GameManager.ProgramRunMode;

/// <summary>The game's start and the level select, through the menu scene's objects.</summary>
public class GameTests : GameTest
{
    static GameManager Menu(Mode mode)
    {
        Scene("GameMenu", () =>
        {
            var game = Manager(mode);
            game.skinInfosNoodle = SkinsOf(true, false);
            game.skinInfosWan = SkinsOf(false, true);
            // Two level records, 1 and 2, both unfinished; the first run's save starts from these
            // and the inspector skin lists.
            game.saveData.levelSaveInfos.Add(new GameManager.GameSaveData.LevelSaveInfo { level = 1 });
            game.saveData.levelSaveInfos.Add(new GameManager.GameSaveData.LevelSaveInfo { level = 2 });
            game.DevelopEnable = new[] { new GameObject("DevOnly") };
            Toasts();
        });
        return SingleMono<GameManager>.Instance;
    }

    [Fact]
    public void FirstRunSavesTheInspectorValuesAndTheNextRunLoadsThem()
    {
        // In Game mode a first run copies the skin flags into the save and starts with 90000
        // coins; the development-only object is hidden.
        var game = Menu(Mode.Game);
        Assert.Equal(new[] { true, false }, game.saveData.skinInfosNoodle);
        Assert.Equal(new[] { false, true }, game.saveData.skinInfosWan);
        Assert.Equal(90000, game.saveData.Money);
        Assert.False(game.DevelopEnable[0].activeSelf);
        // 90000 minus 5 gives the 89995 expected after the reload.
        game.saveData.Money -= 5;
        game.saveData.levelSaveInfos[0].Finish = true;
        game.Save();

        Host.Reset();
        game = Menu(Mode.Game);
        Assert.Equal(89995, game.saveData.Money);
        Assert.Equal(new[] { true, false }, game.saveData.levelSaveInfos.Select(l => l.Finish));

        // Reset wipes the save, so the next run starts again at 90000 with level 1 unfinished.
        game.Reset();
        Host.Reset();
        game = Menu(Mode.Game);
        Assert.Equal(90000, game.saveData.Money);
        Assert.False(game.saveData.levelSaveInfos[0].Finish);
    }

    [Fact]
    public void DevelopmentModeUnlocksEveryLevelAndShowsItsObjects()
    {
        var game = Menu(Mode.Game_Development);
        Assert.True(game.DevelopEnable[0].activeSelf);
        // Development mode marks 300 level records finished and sets LevelMaxS to 10.
        Assert.Equal(300, game.saveData.levelSaveInfos.Count(l => l.Finish));
        Assert.Equal(10, LevelSelect.LevelMaxS);
    }

    [Fact]
    public void SdkModeGivesNoStartingCoins()
    {
        Assert.Equal(0, Menu(Mode.Game_SDKFunc).saveData.Money);
    }

    /// <summary>The menu's level grid: LevelSelect with its hidden icon template.</summary>
    static Transform Grid(GameManager game)
    {
        // Each copied icon needs a Button, a Text for the number, Finished, Unfinished and Current
        // children, and both People event components.
        var select = Add<LevelSelect>("LevelSelect");
        var icon = Add<LevelIcon>("LevelIcon", select.transform);
        icon.gameObject.AddComponent<Button>();
        Add<Text>("Number", icon.transform);
        icon.FinishOn = new[] { Child("Finished", icon.transform, false) };
        icon.FinishOff = new[] { Child("Unfinished", icon.transform) };
        icon.Cur = new[] { Child("Current", icon.transform, false) };
        icon.gameObject.AddComponent<People.People_T_Event>();
        icon.gameObject.AddComponent<People.PeopleEvent>();
        // The template is switched off so only its copies are counted as icons.
        icon.gameObject.SetActive(false);
        select.LevelIconPrefab = icon;
        return select.transform;
    }

    [Fact]
    public void TheGridShowsTheSaveAndTheCurrentIconLoadsItsLevel()
    {
        Transform grid = null;
        Scene("GameMenu", () =>
        {
            // maxLevel 4 gives icons 1 to 4; with level 1 finished, level 2 is the current one.
            var game = Manager(Mode.Game_SDKFunc, maxLevel: 4);
            game.saveData.levelSaveInfos.Add(new GameManager.GameSaveData.LevelSaveInfo { level = 1, Finish = true });
            grid = Grid(game);
        });
        Host.Run(30);
        var icons = grid.GetComponentsInChildren<LevelIcon>().ToArray();
        Assert.Equal(new[] { "1", "2", "3", "4" }, icons.Select(i => i.name));
        Assert.Equal("2", icons[1].GetComponentInChildren<Text>().text);
        Assert.Equal(new[] { true, false, false, false }, icons.Select(i => i.FinishOn[0].activeSelf));
        Assert.Equal(new[] { false, true, false, false }, icons.Select(i => i.Cur[0].activeSelf));
        // Only the finished level and the current one have enabled buttons.
        Assert.Equal(new[] { true, true, false, false }, icons.Select(i => i.GetComponent<Button>().enabled));

        // Scene names use a three-digit number, so level 2 loads "Level002".
        Host.Scenes["Level002"] = () => new GameObject("level two");
        icons[1].GetComponent<Button>().onClick.Invoke();
        Host.Run(1);
        Assert.Equal("Level002", SceneManager.GetActiveScene().name);
        Assert.Equal(2, SingleMono<GameManager>.Instance.curLevel);
        Assert.Contains("TJGsa.Event: loadLevel level=2", Log.ToString());
    }

    [Fact]
    public void NoLevelPastTheLastOutsideDevelopmentMode()
    {
        var game = Menu(Mode.Game_SDKFunc);
        Host.Scenes["Level011"] = () => new GameObject("eleven");
        // In SDK mode level 11 is past the last level: the scene stays on GameMenu and a message
        // is shown, while development mode loads it.
        LevelSelect.LoadLevel(11);
        Host.Run(1);
        Assert.Equal("GameMenu", SceneManager.GetActiveScene().name);
        Assert.Equal(new[] { "没有下一关了" }, Shown());

        game.programRunMode = Mode.Game_Development;
        LevelSelect.LoadLevel(11);
        Host.Run(1);
        Assert.Equal("Level011", SceneManager.GetActiveScene().name);
    }
}
