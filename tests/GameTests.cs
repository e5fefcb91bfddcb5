/*
 * Plays the game through Program.Execute commands, where each wait advances 0.1 s frames, and
 * checks which objects are active, what the labels show, and what PlayerPrefs and ManagingScript
 * hold. Each test starts with NewGame, which clears saved values and the statics the scripts share
 * and then loads a fresh scene, so the tests don't depend on their order. PlayLevel builds on
 * NewGame and reaches a level by clicking through the menu, so later timings count from the moment
 * the vehicle appears.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scenes share statics (ManagingScript, the engine's scene and time scale).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    // A new game: saved and shared state set back, then a scene loaded as Program loads it.
    static void NewGame(int scene = 0)
    {
        // DeleteAll alone isn't enough, because ManagingScript read its fields only once, so they
        // are written back here too.
        PlayerPrefs.DeleteAll();
        ManagingScript.SetAmount(0);
        ManagingScript.SetVehicleNo(0);
        ManagingScript.control = ManagingScript.sound = 0;
        // 1 means only level 1 is open, the same default its initializer reads.
        ManagingScript.TotalLevelCompleted = 1;
        ManagingScript.LevelLoaded = 0;
        SettingControllerScript.isLevelSelector = EnemyDestroy.BagDestroyed = TimeController.isPicked = false;
        Time.timeScale = 1;
        Engine.loader = Program.Build;
        // Loading first kills every object of the previous test's scene.
        Application.LoadLevel(scene);
    }

    // Level N, open, chosen from the menu and played up to the moment the vehicle and the level are active.
    static void PlayLevel(int level)
    {
        NewGame();
        // This makes the chosen level the highest open one, so its lock is off.
        ManagingScript.TotalLevelCompleted = level;
        // The waits follow the menu's timing: the menu shows after a second, the level intro after
        // 2.1 s, and the vehicle 1 s after LevelOk, as other tests check step by step.
        Do("wait 1", "click Settings Play", "wait 1", "click CharacterSelector OnSelect", "wait 0.1",
            "click LevelSelector/Level" + level + " OnClick", "wait 2.1", "click Controller LevelOk", "wait 1");
    }

    static void Do(params string[] lines) => Array.ForEach(lines, Program.Execute);
    static bool Active(string path) => Program.Find(path).activeInHierarchy;
    static string Text(string path) => Program.Find(path).GetComponent<Text>().text;

    /// <summary>
    /// Captures what the commands write to the console; the finally block restores the old writer
    /// even if a command throws.
    /// </summary>
    static string Printed(params string[] lines)
    {
        var before = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { Do(lines); } finally { Console.SetOut(before); }
        return output.ToString();
    }

    [Fact]
    public void SettingsSwitchSoundAndControlsAndSaveThem()
    {
        NewGame();
        Do("wait 0.1");
        Assert.True(Active("Settings/SoundOff"));
        // Sound 1 turns the listener off and shows SoundOn, and control 2 shows only the Buttons
        // panel. Both values are saved at once.
        Do("click Settings SoundClick 1", "click Settings OnControlClick 2");
        Assert.False(Program.Find("Main Camera").GetComponent<AudioListener>().enabled);
        Assert.True(Active("Settings/SoundOn") && !Active("Settings/SoundOff"));
        Assert.True(Active("Settings/Buttons") && !Active("Settings/Steering") && !Active("Settings/Tilt"));
        Assert.Equal((1, 2), (PlayerPrefs.GetInt("sound"), PlayerPrefs.GetInt("control")));

        // Outside 0 to 2 no panel changes and nothing is saved.
        Do("click Settings OnControlClick 3");
        Assert.True(Active("Settings/Buttons"));
        Assert.Equal(2, PlayerPrefs.GetInt("control"));
    }

    [Fact]
    public void MainMenuShowsAfterASecondAndOpensTheSelectorTheStoreAndClosesPanels()
    {
        NewGame();
        // The menu appears between the 10th and 11th frame: it is hidden at 1.0 s and shown at 1.1
        // s.
        Do("wait 1");
        Assert.False(Active("MainMenu"));
        Do("wait 0.1");
        Assert.True(Active("MainMenu"));
        Assert.Contains("store/apps/details", Printed("click Settings RateUs"));
        Assert.Contains("store/apps/developer", Printed("click Settings MoreGames"));
        // The panel is shown by hand so that closing it can be checked.
        Program.Find("RateUs").SetActive(true);
        Do("click Settings CloseClicked RateUs");
        Assert.False(Active("RateUs"));
        Do("click Settings Play");
        Assert.True(Active("CharacterSelector") && !Active("Settings") && !Active("MainMenu"));
    }

    [Fact]
    public void VehicleBrowsingStaysInBoundsSavesTheChoiceAndGoesBack()
    {
        NewGame();
        ManagingScript.SetAmount(50);
        // OnLeft on the first vehicle stays on Vehicle0, and the Coins label shows the amount set
        // above.
        Do("wait 1", "click Settings Play", "wait 1", "click CharacterSelector OnLeft");
        Assert.True(Active("CharacterSelector/Vehicle0") && Active("CharacterSelector/Vehicle0Details"));
        Assert.Equal("50", Text("CharacterSelector/Coins"));
        // Three steps right from vehicle 0 stop at the last one, Vehicle2, and that index is saved
        // as VehicleNo.
        Do("click CharacterSelector OnRight", "click CharacterSelector OnRight", "click CharacterSelector OnRight");
        Assert.True(Active("CharacterSelector/Vehicle2") && !Active("CharacterSelector/Vehicle1"));
        Assert.Equal(2, PlayerPrefs.GetInt("VehicleNo"));
        Do("click CharacterSelector OnBack", "wait 1");
        Assert.True(Active("MainMenu") && !Active("CharacterSelector"));
    }

    [Fact]
    public void VehicleShopSellsAtTheExactPriceKeepsTheVehicleAndRefusesTooFewCoins()
    {
        NewGame();
        // 100 coins is exactly Vehicle1's price, so buying leaves 0, both in memory and saved.
        ManagingScript.SetAmount(100);
        Do("wait 1", "click Settings Play", "wait 1", "click CharacterSelector OnRight", "click CharacterSelector OnSelect");
        Assert.True(Active("CharacterSelector/BuyPopup"));
        Do("click CharacterSelector OnBuyClick");
        Assert.Equal((0, 0), (ManagingScript.Amount, PlayerPrefs.GetInt("Amount")));
        // Vehicle2 costs 300, and no coins are left.
        Do("click CharacterSelector OnRight", "click CharacterSelector OnBuyClick");
        Assert.True(Active("CharacterSelector/NotEnoughMoneyPopup"));

        // A new menu reads the bought vehicle back, and an open vehicle goes on to the levels.
        Application.LoadLevel(0);
        // Without NewGame, PlayerPrefs keeps the purchase, which Vehicle1Details reads back in
        // Awake.
        Do("wait 1", "click Settings Play", "wait 1", "click CharacterSelector OnLeft", "click CharacterSelector OnSelect");
        Assert.True(Active("LevelSelector") && !Active("CharacterSelector"));
    }

    [Fact]
    public void LevelSelectorLocksLevelsAboveTheHighestOpenAndStartsOnlyAnOpenOne()
    {
        NewGame();
        Do("wait 1", "click Settings Play", "wait 1", "click CharacterSelector OnSelect", "wait 0.1");
        // With TotalLevelCompleted at 1, only Level1 has its lock hidden.
        Assert.True(!Active("LevelSelector/Level1/Lock") && Active("LevelSelector/Level2/Lock") && Active("LevelSelector/Level3/Lock"));
        // A locked level ignores the click, and the selector stays open.
        Do("click LevelSelector/Level2 OnClick", "wait 0.1");
        Assert.True(Active("LevelSelector"));
        Do("click LevelSelector/Level1 OnClick", "wait 2.1");
        Assert.Equal("Level 1", Text("LevelPanel/Title"));
    }

    [Fact]
    public void LevelStartsWithTheIntroInFrozenTimeThenTheVehicleAtTheSpawnPoint()
    {
        NewGame(1);
        // Both values are set before any frame runs, so the level scripts already see level 3 and
        // vehicle 1 when they start.
        ManagingScript.LevelLoaded = 3;
        ManagingScript.SetVehicleNo(1);
        Do("wait 2.1");
        Assert.Equal(("Level 3", "Destroy the robot.", 0f), (Text("LevelPanel/Title"), Text("LevelPanel/Details"), Time.timeScale));
        // With timeScale 0 the engine clock stands still, so the 5 s wait moves no timed step.
        // After LevelOk, the vehicle and the level appear at 1 s, not at 0.9 s.
        Do("wait 5", "click Controller LevelOk", "wait 0.9");
        Assert.True(!Active("LevelPanel") && !Active("Vehicle1") && !Active("Level3"));
        Do("wait 0.1");
        Assert.True(Active("Vehicle1") && Active("Level3"));
        Assert.Equal(Program.Find("Level3/SpawnPoint").transform.position, Program.Find("Vehicle1").transform.position);
    }

    [Fact]
    public void ClearingALevelOfRobotsPaysOpensTheNextAndReturnsToTheLevelSelector()
    {
        PlayLevel(2);
        ManagingScript.SetAmount(10);
        // A frame after OnComplete, the label counts the two robots of level 2.
        Do("click Controller OnComplete", "wait 0.1");
        Assert.Equal("2", Text("EnemyCount"));
        // Removing the health UIs defeats both robots, but the end comes only between 3.1 s and
        // 3.3 s later.
        Do("destroy Level2/Robot1/enemyHealthUI", "destroy Level2/Robot2/enemyHealthUI", "wait 3.1");
        Assert.True(Active("Level2/Robot1") && !Active("GameEnd"));
        Do("wait 0.2");
        Assert.True(Active("GameEnd") && ManagingScript.levelCleared && Time.timeScale == 0);
        // The total is the 10 set above plus 20 to 29 more, the same range the pickup test reads
        // after OnComplete.
        Assert.InRange(PlayerPrefs.GetInt("Amount"), 30, 39);
        // Level 2 was the highest open level, so clearing it opens level 3.
        Assert.Equal(3, PlayerPrefs.GetInt("TotalLevelCompleted"));

        // LevelLoad 0 shows the black screen at 1.9 s. The menu scene then opens straight on the
        // level selector, with Level3 unlocked.
        Do("click Controller LevelLoad 0", "wait 1.9");
        Assert.True(Active("EndBlackScreen"));
        Do("wait 0.2");
        Assert.True(Active("LevelSelector") && !Active("Settings") && !Active("LevelSelector/Level3/Lock"));
    }

    [Fact]
    public void TimerShowsMinutesAndSecondsAndAtZeroWinsLevel1AndLosesOthers()
    {
        PlayLevel(3);
        // At 52 s in, the clock reads 2:05, that is 125 s left, so 125 s more runs it out.
        Do("wait 52");
        Assert.Equal("2:05", Text("Time"));
        Do("wait 125");
        // Running out of time on a level other than 1 is a loss, and nothing opens.
        Assert.True(Active("GameEnd") && !ManagingScript.levelCleared);
        Assert.Equal(3, ManagingScript.TotalLevelCompleted);

        // Clearing level 1 again, below the highest open level, opens nothing new.
        PlayLevel(1);
        // PlayLevel set this to 1; raising it makes level 1 lower than the highest open level.
        ManagingScript.TotalLevelCompleted = 2;
        // Level 1's clock runs out at 57 s, which counts as a win there.
        Do("wait 56.9");
        Assert.False(Active("GameEnd"));
        Do("wait 0.1");
        Assert.True(Active("GameEnd") && ManagingScript.levelCleared);
        Assert.Equal(2, ManagingScript.TotalLevelCompleted);
    }

    [Fact]
    public void PickupsAndHitsOnEnemiesPayAndHitsSpawnTheNamedOrDefaultEffect()
    {
        PlayLevel(2);
        Do("click Controller OnComplete", "wait 0.1");
        int first = int.Parse(Text("Coins"));
        Assert.InRange(first, 20, 29);
        // A named hit spawns its effect at the robot and pays 20 to 29 more coins.
        Do("hit Level2/Robot1 Oil", "wait 0.1");
        Assert.InRange(int.Parse(Text("Coins")) - first, 20, 29);
        Assert.True(Active("Oil(Clone)"));
        Assert.DoesNotContain("Sparks(Clone)", Program.Look());
        // "Smoke" has no custom effect, so the default sparks spawn.
        Do("hit Level2/Robot2 Smoke");
        Assert.True(Active("Sparks(Clone)"));
    }

    [Fact]
    public void TutorialHintShowsOnLevel1UntilThePunchingBagIsDestroyed()
    {
        PlayLevel(1);
        Do("wait 0.1");
        Assert.True(Active("TutorialPanel"));
        // The hint is gone within 0.3 s of destroying the bag's health UI.
        Do("destroy Level1/PunchingBag/enemyHealthUI", "wait 0.3");
        Assert.False(Active("TutorialPanel"));
    }

    [Fact]
    public void PausePlayAndEscapeEndTheRunAsLost()
    {
        PlayLevel(2);
        Do("click Controller Pause");
        Assert.True(Active("PauseMenu") && Time.timeScale == 0);
        Do("click Controller Play");
        Assert.True(!Active("PauseMenu") && Time.timeScale == 1);
        // This is set true beforehand to show that Escape resets it, so leaving counts as a loss.
        ManagingScript.levelCleared = true;
        // The key is held for one frame.
        Do("key Escape");
        Assert.True(Active("GameEnd") && !ManagingScript.levelCleared && Time.timeScale == 0);
    }
}
