/*
 * Checks the game's features by sending Scene.Run command lines and reading the results back
 * through active objects, the timer text, PlayerPrefs, the static flags and the captured console.
 * xUnit builds a new GameTests for every test, so the constructor resets each static that the
 * scripts and the engine keep, because a scene load clears only the object list. It then loads a
 * fresh scene.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test for each feature of the game, through the example's scene and commands, then the
/// rules they rest on. The statics are shared, so the tests of this one class run one at a time,
/// each from a fresh start.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Catches everything printed, so ad calls and messages can be checked; splitting on a text and
    /// getting 2 parts means that text appears exactly once.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        // Keys saved by an earlier test would change which levels and locks start unlocked.
        PlayerPrefs.DeleteAll();
        Manger.carnum = 0;
        Manger.LeveleSelected = 0;
        Manger.isnext = false;
        Manger.envirnum = 0;
        gamepeople.isgameplay = false;
        gamepeople.isLevelComplete = false;
        civilian.isdied = false;
        Time.time = 0;
        Time.timeScale = 1f;
        Application.hasQuit = false;
        Input.keyDown = null;
        // The console is redirected before the load, so lines printed during the load's frame are
        // caught too.
        Console.SetOut(output);
        Scene.Load();
    }

    static void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            Scene.Run(line);
        }
    }

    /// <summary>
    /// Find sees only active objects, so false covers both hidden and absent objects.
    /// </summary>
    static bool Shown(string name)
    {
        return GameObject.Find(name) != null;
    }

    static string Timer()
    {
        return GameObject.Find("Timetext").GetComponent<Text>().text;
    }

    [Fact]
    public void MenuStartStoresFirstUnlockAndHidesSavedLocks()
    {
        // The menu's first frame is expected to store one unlocked level.
        Assert.Equal(1, PlayerPrefs.GetInt("LevelsUnlocked"));
        PlayerPrefs.SetInt("Level10", 10);
        PlayerPrefs.SetInt("Level25", 25);
        PlayerPrefs.SetInt("LevelTwo", 1);
        // A near-zero time scale set before reloading checks that the menu puts it back to 1.
        Time.timeScale = 0.00001f;
        Scene.Load();
        Assert.False(Shown("Lock10"));
        Assert.False(Shown("Lock25"));
        Assert.True(Shown("Lock18"));
        Assert.False(Shown("LevelTwolocked"));
        Assert.True(Shown("LevelThreelocked"));
        Assert.True(Shown("carslt"));
        Assert.Equal(1f, Time.timeScale);
        // The timer reads minutes and seconds without padding, so three minutes shows as 3:0.
        Assert.Equal("3:0", Timer());
    }

    [Theory]
    [InlineData(9, "levelselectedpanel0")]
    [InlineData(10, "levelselectedpanel1")]
    [InlineData(20, "levelselectedpanel2")]
    public void StartAfterNextReopensTheBandPanel(int level, string panel)
    {
        // With isnext set, the start-up frame opens the level's panel instead of car selection:
        // level 9 opens panel 0, 10 opens panel 1 and 20 opens panel 2.
        Manger.isnext = true;
        Manger.LeveleSelected = level;
        Scene.Load();
        Assert.True(Shown(panel));
        Assert.False(Shown("carslt"));
        Assert.False(Shown("levelslt"));
    }

    [Fact]
    public void CarChoiceKeepsTheCarAndBackReturns()
    {
        Run("Manger carselect 2");
        Assert.Equal(2, Manger.carnum);
        Assert.False(Shown("carslt"));
        Assert.True(Shown("levelslt"));
        Run("Manger bck");
        Assert.True(Shown("carslt"));
        Assert.False(Shown("levelslt"));
    }

    [Fact]
    public void EnvironmentChoiceOpensItsPanelAndBackClearsFlags()
    {
        // Environment 5 leaves level selection but opens no first panel, while environment 3 opens
        // panel 2.
        Run("Manger carselect 0", "Manger eviroselect 5");
        Assert.False(Shown("levelslt"));
        Assert.False(Shown("levelselectedpanel0"));
        Run("Manger BackLevelSelection", "Manger eviroselect 3");
        Assert.True(Shown("levelselectedpanel2"));
        gamepeople.isgameplay = true;
        Manger.isnext = true;
        Run("Manger BackLevelSelection");
        Assert.False(Shown("levelselectedpanel2"));
        Assert.True(Shown("levelslt"));
        Assert.False(gamepeople.isgameplay);
        Assert.False(Manger.isnext);
    }

    [Fact]
    public void LevelStartShowsPlayAndTheChosenStageAndCar()
    {
        Run("Manger carselect 2", "Manger levelSelection 1");
        Assert.False(Shown("Menui"));
        Assert.True(Shown("Playui"));
        Assert.True(Shown("MiniMap"));
        Assert.True(Shown("Terrain"));
        Assert.True(Shown("Stage1"));
        Assert.True(Shown("Car2"));
        Assert.Contains("ad: ShowAdmobUnity", output.ToString());
        // Restart alone lands on the menu, as a later test shows; ShowEqual then brings Stage1 and
        // the play screen back.
        Run("Manger Restart", "Manger ShowEqual");
        Assert.True(Shown("Stage1"));
        Assert.True(Shown("Playui"));
    }

    [Fact]
    public void LevelSelectionIgnoresALevelAboveTheUnlockedCount()
    {
        // Only level 1 is unlocked after a fresh start, so level 2 is refused and LeveleSelected
        // stays 0.
        Run("Manger levelSelection 2");
        Assert.True(Shown("Menui"));
        Assert.False(Shown("Stage2"));
        Assert.Equal(0, Manger.LeveleSelected);
    }

    [Theory]
    [InlineData("levelSelection", 20, "Terrain")]
    [InlineData("levelSelection", 21, "terrain2")]
    [InlineData("levelSelection", 31, null)]
    [InlineData("levelSelectionOther", 31, "terrain2")]
    public void LevelsSplitBetweenTheTerrains(string method, int level, string terrain)
    {
        // Forty unlocked levels lift the cap, so only the level number decides: 20 uses Terrain
        // and 21 uses terrain2. Level 31 keeps levelSelection on the menu, while
        // levelSelectionOther takes it to terrain2.
        PlayerPrefs.SetInt("LevelsUnlocked", 40);
        Run("Manger " + method + " " + level);
        Assert.Equal(terrain == "Terrain", Shown("Terrain"));
        Assert.Equal(terrain == "terrain2", Shown("terrain2"));
        Assert.Equal(terrain == null, Shown("Menui"));
    }

    [Fact]
    public void CountdownTicksThenFailsAtZero()
    {
        // The level start's single frame already shows 2:59. wait 1 runs 8 frames of 0.125 s, one
        // more second, and wait 180 runs 1440 frames, enough to reach 0:0.
        Run("Manger levelSelection 1");
        Assert.Equal("2:59", Timer());
        Run("wait 1");
        Assert.Equal("2:58", Timer());
        Assert.False(Shown("failed"));
        Run("wait 180");
        Assert.Equal("0:0", Timer());
        Assert.True(Shown("failed"));
        Assert.False(Shown("MiniMap"));
        Assert.True(Time.timeScale < 0.2f);
        // The failure ad must appear exactly once across all the frames of the wait.
        Assert.Equal(2, output.ToString().Split("ad: ShowHeyzappadmobunityApplovinStartapp").Length);
    }

    [Fact]
    public void SecondsStopOnceTheLevelIsComplete()
    {
        Run("Manger levelSelection 1", "wait 1", "Stage1 OnTriggerEnter Car0", "wait 2");
        Assert.Equal("2:58", Timer());
    }

    [Fact]
    public void CivilianKilledFailsTheLevelOnce()
    {
        // Car0 is shown once the level starts, so Run finds its Collider to pass to the civilian.
        Run("Manger levelSelection 1", "Civilian OnTriggerEnter Car0", "wait 1");
        Assert.True(Shown("failed"));
        Assert.False(Shown("MiniMap"));
        Assert.True(Time.timeScale < 0.2f);
        // The death flag is expected back at false after the failure is handled, and its message
        // is printed only once.
        Assert.False(civilian.isdied);
        Assert.Equal(2, output.ToString().Split("only once").Length);
    }

    [Fact]
    public void ReachingThePassengerCompletesTheLevel()
    {
        Run("Manger levelSelection 1", "Stage1 OnTriggerEnter Car0");
        Assert.True(gamepeople.isLevelComplete);
        Assert.True(Shown("Complete"));
    }

    [Fact]
    public void PauseFreezesAndResumeUndoes()
    {
        // Pause shows its panel, hides the minimap, slows time below 0.2 and shows an ad; resume
        // restores all three.
        Run("Manger levelSelection 1", "Manger pause");
        Assert.True(Shown("pausepanel"));
        Assert.False(Shown("MiniMap"));
        Assert.True(Time.timeScale < 0.2f);
        Assert.Contains("ad: ShowUnityHeyzappApplovinAdmobStartapp", output.ToString());
        Run("Manger resume");
        Assert.False(Shown("pausepanel"));
        Assert.True(Shown("MiniMap"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void EscapeTakesTheFirstMatchingBranch()
    {
        // At the menu Escape toggles the quit panel, in play it toggles pause, and after a failure
        // it leaves pause closed.
        Run("Escape");
        Assert.True(Shown("QuitePanel"));
        Assert.Contains("ad: ShowAppLovinUnityHeyzap", output.ToString());
        Run("Escape");
        Assert.False(Shown("QuitePanel"));
        Run("Manger levelSelection 1", "Escape");
        Assert.True(Shown("pausepanel"));
        Run("Escape");
        Assert.False(Shown("pausepanel"));
        Run("Civilian OnTriggerEnter Car0", "Escape");
        Assert.True(Shown("failed"));
        Assert.False(Shown("pausepanel"));
    }

    [Fact]
    public void QuitDialogsOpenCloseAndQuit()
    {
        // Message names match case by case: No closes only QuitePanel while no closes both, and
        // yes and Yes each quit, so hasQuit is cleared between them.
        Run("Manger quit", "Escape");
        Assert.True(Shown("quitpanel"));
        Assert.True(Shown("QuitePanel"));
        Run("Manger No");
        Assert.True(Shown("quitpanel"));
        Assert.False(Shown("QuitePanel"));
        Run("Escape", "Manger no");
        Assert.False(Shown("quitpanel"));
        Assert.False(Shown("QuitePanel"));
        Run("Manger yes");
        Assert.True(Application.hasQuit);
        Application.hasQuit = false;
        Run("Manger Yes");
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void HomeAndRestartReloadKeepingStatics()
    {
        // home reloads to the menu with an ad and keeps the chosen car and level in their statics.
        Run("Manger carselect 1", "Manger levelSelection 1", "Manger home");
        Assert.Contains("ad: ShowAppLovinStartappadmob", output.ToString());
        Assert.True(Shown("Menui"));
        Assert.False(Shown("Stage1"));
        Assert.Equal(1, Manger.carnum);
        Assert.Equal(1, Manger.LeveleSelected);
        Run("Manger levelSelection 1", "Manger Restart");
        Assert.True(Shown("Menui"));
        Assert.False(Shown("Playui"));
    }

    [Fact]
    public void NextUnlocksOnlyAfterTheHighestLevel()
    {
        // Next raises the unlocked count only when the finished level is the highest unlocked one,
        // so repeating level 1 leaves the count at 2.
        Run("Manger levelSelection 1", "Manger Next");
        Assert.Equal(2, PlayerPrefs.GetInt("LevelsUnlocked"));
        Assert.True(Shown("levelselectedpanel0"));
        Assert.True(Shown("Menui"));
        Run("Manger levelSelection 1", "Manger Next");
        Assert.Equal(2, PlayerPrefs.GetInt("LevelsUnlocked"));
    }

    [Theory]
    [InlineData(8, "LevelTwo", 1)]
    [InlineData(16, "LevelThree", 1)]
    [InlineData(9, "Level10", 10)]
    [InlineData(29, "Level30", 30)]
    public void NextStoresTheNextLevelsKey(int level, string key, int value)
    {
        // LeveleSelected is set directly, with no level started; Next then stores the following
        // level's key, for example Level10 as 10 after level 9.
        Manger.LeveleSelected = level;
        Run("Manger Next");
        Assert.Equal(value, PlayerPrefs.GetInt(key));
    }

    [Fact]
    public void ChangeSwitchesTheFoundCarsControls()
    {
        // The controller's mode starts at touch, so one change prints tilt.
        Run("Manger levelSelection 1", "Manger change");
        Assert.Contains("controls: tilt", output.ToString());
    }

    [Fact]
    public void OtherGamesOpenTheirStorePages()
    {
        Run("Manger limo", "Manger tuktuk");
        Assert.Contains("open https://play.google.com/store/apps/details?id=com.example.armysniper&hl=en", output.ToString());
        Assert.Contains("open https://play.google.com/store/apps/details?id=com.example.dinosaurhunter&hl=en", output.ToString());
    }

    [Fact]
    public void LockedButtonsAboveTheUnlockedCountShowTheLock()
    {
        // With three levels unlocked, button 3 keeps its own sprite and button 4 holds the shared
        // lock sprite, both checked by reference.
        PlayerPrefs.SetInt("LevelsUnlocked", 3);
        Scene.Load();
        Assert.NotSame(GameObject.Find("Button3").GetComponent<Locked>().LockedImage, GameObject.Find("Button3").GetComponent<Image>().sprite);
        Assert.Same(GameObject.Find("Button4").GetComponent<Locked>().LockedImage, GameObject.Find("Button4").GetComponent<Image>().sprite);
    }

    [Fact]
    public void FenceScrollsWithTimeWhileVisible()
    {
        // Time.time is 0.125 after the load, 0.25 after this command and 4 after the 30 frames of
        // wait 3.75. An offset of 2 matches 4 × 0.5, and the offset stays there once the fence is
        // invisible.
        Run("Fence OnBecameVisible", "wait 3.75");
        Assert.Equal(4f, Time.time);
        Material material = GameObject.Find("Fence").GetComponent<MeshRenderer>().material;
        Assert.Equal(2f, material.GetTextureOffset("_MainTex").x);
        Run("Fence OnBecameInvisible", "wait 1");
        Assert.Equal(2f, material.GetTextureOffset("_MainTex").x);
    }
}
