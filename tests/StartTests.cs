/*
 * Checks start-up and persistence: manager singletons surviving scene loads, and money, progress
 * and settings coming back after Restart or Host.Quit plus Host.Start. It also covers a damaged
 * save, language switching, the context-menu clear items, the quit analytics event and the order
 * of the menu screens. State is read from Managers.Instance after each restart.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void ManagersStartOnceAndOutliveSceneLoadsAndTheMenuOpensTheFirstScreenOnAFirstRun()
    {
        // The instance captured at start must be the same object after a level and a return to the
        // menu, with exactly one Managers and one ManagerData present.
        Managers first = Managers.Instance;
        Assert.True(Shown("Start", UIType.Screen));
        Assert.Equal(GameStates.MenuMain, first.Game.state);
        StartFirstLevel();
        Host.Click("Pause");
        Host.Click("Menu");
        Host.Wait(2);

        Assert.Same(first, Managers.Instance);
        Assert.Single(Object.FindObjectsOfType<Managers>());
        Assert.Single(Object.FindObjectsOfType<ManagerData>());
        Assert.True(Shown("Mode", UIType.Screen));
        Assert.Equal(GameStates.MenuSelectMode, first.Game.state);
    }

    [Fact]
    public void ProgressIsSavedOnQuitAndReadBackAndADamagedSaveStartsFresh()
    {
        // A fresh game starts with 5000. Winning level 1 and restarting reads back 6000, levelMax
        // 2, levelCurrent 1 and a Level Completed 1 action record.
        Assert.Equal(5000, Managers.Instance.Economy.money);
        StartFirstLevel();
        Finish();
        Restart();

        Assert.Equal(6000, Managers.Instance.Economy.money);
        Assert.Equal(2, Managers.Instance.Game.levelMax);
        Assert.Equal(1, Managers.Instance.Game.levelCurrent);
        Assert.Equal(1, Managers.Instance.Data.GetActionSave("Level Completed 1").level);

        // The save file is overwritten with unreadable text. The next start must fall back to
        // fresh values and keep the bad file as SaveFile plus .bak.
        Host.Quit();
        File.WriteAllText(SaveFile, "not a save");
        Host.Start();
        Assert.Equal(5000, Managers.Instance.Economy.money);
        Assert.Equal(1, Managers.Instance.Game.levelMax);
        Assert.Equal("not a save", File.ReadAllText(SaveFile + ".bak"));
    }

    [Fact]
    public void SettingsAreKeptAndAppliedAtTheNextStart()
    {
        // Language and steering choices are written to PlayerPrefs at once. The music volume is
        // put into prefs directly and must be applied at the next start.
        Host.Click("Settings");
        Host.Click("Russian");
        Assert.Equal("Russian", PlayerPrefs.GetString("Language Selected"));
        Host.Click("Wheel");
        Assert.Equal("Wheel", PlayerPrefs.GetString("SteeringType"));
        Host.Click("Close Settings");
        PlayerPrefs.SetFloat("Volume Music", 0.5f);
        PlayerPrefs.Save();
        Restart();

        Assert.Equal("Russian", Managers.Instance.Data.language);
        Assert.Equal("Wheel", Managers.Instance.Game.steeringType);
        // The Wheel choice turns on wheel steering and turns off accelerometer steering in
        // RCC_Settings.
        Assert.True(RCC_Settings.Instance.useSteeringWheelForSteering);
        Assert.False(RCC_Settings.Instance.useAccelerometerForSteering);
        Assert.Equal(0.5f, Managers.Instance.Audio.music.volume);
    }

    [Fact]
    public void TheLanguageButtonsSwitchThePhrases()
    {
        Host.Click("Settings");
        Host.Click("Russian");
        Host.Click("Close Settings");
        Host.Click("Start");
        Host.Wait(4);
        // After the switch, the countdown's final word and the lose cause for loseCauseWreck show
        // their Russian phrases.
        Assert.Equal("СТАРТ", Label("Countdown"));
        Controllers.Instance.Missions.MissionLose("loseCauseWreck");
        Assert.Equal("Ваша машина разбита", Label("Lose Cause"));
    }

    [Fact]
    public void TheContextMenuItemsClearTheSavingsAndThePrefs()
    {
        // Restart first so that a save file exists to clear. Clear Prefs removes the FirstRun key,
        // and the combined item logs ManagerData.ClearAllSavings.
        Restart();
        Assert.True(File.Exists(SaveFile));
        Host.Menu("Clear Savings");
        Assert.False(File.Exists(SaveFile));
        Host.Menu("Clear Prefs");
        Assert.False(PlayerPrefs.HasKey("FirstRun"));
        Host.Menu("Clear Savings&Prefs");
        Assert.Contains("ManagerData.ClearAllSavings", Printed());
    }

    [Fact]
    public void QuitSendsTheQuitScreenEventWithTheState()
    {
        // Quitting from the main menu sends Quit Screen with the numeric value of MenuMain as its
        // Screen parameter.
        Host.Quit();
        Assert.Contains("[analytics] Quit Screen: [Screen, " + (int)GameStates.MenuMain + "]", Printed());
    }

    [Fact]
    public void TheButtonsWalkTheScreensInOrderAndTheOverlaysOpenAndClose()
    {
        // After a first-run start and a return to the menu, Home leads to Start. Credits opens as
        // an overlay with its own state, and closing it returns to MenuMain.
        Managers.Instance.Game.StartGameOnFirstRun();
        Host.Wait(2);
        Managers.Instance.Game.Menu();
        Host.Wait(2);
        Host.Click("Home");
        Assert.True(Shown("Start", UIType.Screen));
        Host.Click("Credits");
        Assert.True(Shown("Credits"));
        Assert.Equal(GameStates.MenuCredits, Managers.Instance.Game.state);
        Host.Click("Close Credits");
        Assert.False(Shown("Credits"));
        Assert.Equal(GameStates.MenuMain, Managers.Instance.Game.state);

        // Start then Career opens the garage, and Car Selection opens the level list. Home from
        // the level list goes back to the garage, not to the start screen.
        Host.Click("Start");
        Host.Click("Career");
        Assert.Equal(GameStates.MenuGarage, Managers.Instance.Game.state);
        Host.Click("Car Selection");
        Assert.True(Shown("Menu Levels", UIType.Screen));
        Assert.Equal(GameStates.MenuSelectLevel, Managers.Instance.Game.state);
        Host.Click("Home");
        Assert.True(Shown("Garage", UIType.Screen));
        Assert.False(Shown("Menu Levels", UIType.Screen));
    }
}
