/*
 * Runs the game flow. At Initialize it copies saved progress and settings from ManagerData, then
 * keeps the current level, play mode, game state and daily challenge, and turns menu actions into
 * loads of the "Game" or "Menu" scene. The daily challenge is regenerated whenever its period, set
 * in minutes in the inspector, has run out; inspector characteristics bound it, and it is handed
 * back to ManagerData. The steering choice is applied to RCC_Settings and stored through
 * ManagerData. Pause and Play set Time.timeScale, and on app pause or quit an analytics event
 * records the state.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine.Analytics;

public class ManagerGame : MonoBehaviour, IManager {

    // Game Settings
    [SerializeField] private int periodDailyChallengeMinute = 3;
    /// <summary>
    /// This bot offset range is passed unchanged to DailyChallenge.Generate.
    /// </summary>
    [SerializeField] private int minBotOffset = 3;
    [SerializeField] private int maxBotOffset = 10;

    // Player Preps
    public GameStates state { get; private set; }     // состояние игры
    public int levelCurrent { get; private set; }     // текущий этап
    public int levelMax { get; private set; }         // максимальное пройденный этап
    public bool test;
    public GameMode playMode { get; private set; }    // Смдоовый \ Дейлик
    public string steeringType { get; private set; }  // Тип рулежки (акселерометр, стрелки, колесо)
    public DailyChallenge dailyChallenge { get; private set; }

    public bool AvailableDayChall
    {
        // Reading this can replace dailyChallenge, because CheckNewDailyChallenge runs first; the
        // result is true until the current challenge is won.
        get
        {
            // Критическая ошибка! Нужно вычислить новый Daily Challenge при необходимости до вызова таков геттера
            // Обходная ошибка. Берет уже созданный Daily Challenge
            CheckNewDailyChallenge();

            return !dailyChallenge.win;
        }
    }

    public bool RateOffered
    {
        get
        {
            // Stored as an int: 1 means offered. The setter writes 1 or 0, and SetRateOffered
            // saves prefs at once.
            return Managers.Instance.Data.rateOffered == 1;
        }

        set
        {
            Managers.Instance.Data.SetRateOffered(value ? 1 : 0);
        }
    }

    [SerializeField]
    private CarCharacteristics dailyChallengeCharacteristic;

    public int LevelCount { get; private set; }

    private int firstRun;
    /// <summary>
    /// True only while the stored flag is 1; StartGameOnFirstRun sets it to 0.
    /// </summary>
    public bool FirstRun => firstRun == 1;
    public bool paused = false;

    public void Initialize()
    {
        // The "as" cast gives null if the asset is missing, and the next line then throws.
        var gameSettings = Resources.Load("Game/Game Settings") as GameSettings;
        LevelCount = gameSettings.levelCount;

        // These reads need ManagerData to be initialized already.
        firstRun = Managers.Instance.Data.firstRun;
        levelMax = Managers.Instance.Data.levelMax;
        // Resumes at the level that was last played, which is 1 for a fresh save.
        levelCurrent = Managers.Instance.Data.levelLastPlayed;
        playMode = GameMode.Career;
        dailyChallenge = Managers.Instance.Data.dailyChallenge;
        steeringType = Managers.Instance.Data.steeringType;

        CheckNewDailyChallenge();
        // Reapplies the saved type to RCC_Settings, and also writes it back to PlayerPrefs through
        // ManagerData.
        SetSteeringType(steeringType);

        // Sets timeScale to 1 so the game starts unpaused.
        Play();
    }

    public void CheckNewDailyChallenge()
    {
        // DateTime.MinValue marks a challenge that was never generated; otherwise a new one is
        // made once no time remains.
        if (dailyChallenge.lastGenerated == DateTime.MinValue || RestTimeToChallenge() <= TimeSpan.Zero)
        {
            GenerateDailyChallenge();
        }
    }

    public TimeSpan RestTimeToChallenge()
    {
        // With a 3-minute period, a challenge made 2 minutes ago leaves 1 minute. One made 5
        // minutes ago gives minus 2 minutes, which the next line clamps to zero.
        var restTime = TimeSpan.FromMinutes(periodDailyChallengeMinute) - (DateTime.Now - dailyChallenge.lastGenerated);
        restTime = restTime > TimeSpan.Zero ? restTime : TimeSpan.Zero;
        return restTime;
    }

    private void GenerateDailyChallenge()
    {
        // Every model in the initial car settings is a candidate for the challenge.
        var carModels = Managers.Instance.Data.carsSettingsInitial.carsInitialSettings.Select(carSettings => carSettings.model);
        string[] carModelNeededForGarage = carModels.ToArray();

        // Эти характеристики создадут ограничения, в какие пределах будет генерироваться DailyChallenge
        var daylimit = new CarCharacteristics                                   
        {
            gearsCount = dailyChallengeCharacteristic.gearsCount,               // Мне непонятно, какая разица между этими двумя
            gearShiftingDelay = dailyChallengeCharacteristic.gearShiftingDelay,

            maximumBrakeTorque = new CharacteristicsValues(dailyChallengeCharacteristic.maximumBrakeTorque.min, dailyChallengeCharacteristic.maximumBrakeTorque.max),
            maximumEngineTorque = new CharacteristicsValues(dailyChallengeCharacteristic.maximumEngineTorque.min, dailyChallengeCharacteristic.maximumEngineTorque.max),
            maximumSpeed = new CharacteristicsValues(dailyChallengeCharacteristic.maximumSpeed.min, dailyChallengeCharacteristic.maximumSpeed.max),
            nosConsumption = new CharacteristicsValues(dailyChallengeCharacteristic.nosConsumption.min, dailyChallengeCharacteristic.nosConsumption.max),
            nosMultiplier = new CharacteristicsValues(dailyChallengeCharacteristic.nosMultiplier.min, dailyChallengeCharacteristic.nosMultiplier.max),

            steeringHelper = dailyChallengeCharacteristic.steeringHelper,   // Мне непонятно, какая разица между этими двумя
            steeringHelperStrength = dailyChallengeCharacteristic.steeringHelperStrength,

            steerXAngle = new CharacteristicsValues(dailyChallengeCharacteristic.steerXAngle.min, dailyChallengeCharacteristic.steerXAngle.max),

            useTurbo = dailyChallengeCharacteristic.useTurbo,
            XSpeed = dailyChallengeCharacteristic.XSpeed,
        };

        // The new challenge replaces the current one, built from levelMax, the model list, the
        // bounds and the bot offset range.
        dailyChallenge = DailyChallenge.Generate(levelMax, carModelNeededForGarage, daylimit, minBotOffset, maxBotOffset, 10);   //Как пример
        // SetDailyChallenge only stores it in memory; the file gets it on the next AutoSave or at
        // exit.
        Managers.Instance.Data.SetDailyChallenge(dailyChallenge);       // Сохраняет в Сэйвинг систему
    }

    public void StartDailyChallenge()
    {
        // Set before the scene load, so it is in place when the Game scene starts.
        playMode = GameMode.DailyChallenge;
        SceneManagerWithLoading.Load("Game");
    }

    public void WinDailyChallenge()
    {
        // Marking the win makes AvailableDayChall false. The cash gained is written only on the
        // next AutoSave or at exit.
        dailyChallenge.win = true;
        Managers.Instance.Data.UpdateCash(Managers.Instance.Data.moneyCurrent + dailyChallenge.reward);
    }

    public void SetSteeringType(string param)       // Передразумевается сет из меню Settings
    {
        // Only the three known names are matched; any other value behaves as Arrows.
        switch (param)
        {
            // Accelerometer
            case "Accelerometer":
                {
                    RCC_Settings.Instance.useAccelerometerForSteering = true;
                    RCC_Settings.Instance.useSteeringWheelForSteering = false;
                    steeringType = "Accelerometer";
                    break;
                }

            // Steering Wheel
            case "Wheel":
                {
                    RCC_Settings.Instance.useSteeringWheelForSteering = true;
                    RCC_Settings.Instance.useAccelerometerForSteering = false;
                    steeringType = "Wheel";
                    break;
                }

            // Arrows
            case "Arrows":
                {
                    RCC_Settings.Instance.useAccelerometerForSteering = false;
                    RCC_Settings.Instance.useSteeringWheelForSteering = false;
                    steeringType = "Arrows";
                    break;
                }

            // Default (Arrows)
            default:
                {
                    RCC_Settings.Instance.useAccelerometerForSteering = false;
                    RCC_Settings.Instance.useSteeringWheelForSteering = false;
                    steeringType = "Arrows";
                    break;
                }

        }

        // Stores the param exactly as passed, not the normalized steeringType. The broadcast then
        // lets listeners react, and none is required.
        Managers.Instance.Data.SetSteeringType(param);
        Messenger.Broadcast("STEERING_TYPE_WAS_SET", MessengerMode.DONT_REQUIRE_LISTENER);
    }

    public void MoveNextLevel()
    {
        // Broadcast before the reload, while the current scene's listeners still exist.
        Messenger.Broadcast("MOVE_NEXT_LEVEL", MessengerMode.DONT_REQUIRE_LISTENER);
        SceneManagerWithLoading.Load("Game");
    }

    public void StartGame(int levelIndex)
    {
        // Switches back to Career mode, since a daily challenge may have set DailyChallenge mode.
        playMode = GameMode.Career;
        levelCurrent = levelIndex;
        SceneManagerWithLoading.Load("Game");
    }

    public void Restart()
    {
        SceneManagerWithLoading.Load("Game");
    }

    public void Menu()
    {
        SceneManagerWithLoading.Load("Menu");
    }

    public void Play()
    {
        // A timeScale of 1 is normal speed, and Pause's 0 stops time-based updates.
        Time.timeScale = 1;
    }

    public void Pause()
    {
        Time.timeScale = 0;
    }

    public void SetGameState(GameStates newState)
    {
        // Setting the same state again is ignored.
        if (state == newState)
        {
            return;
        }

        state = newState;
    }
    
    public void StartGameOnFirstRun()
    {
        // The flag is saved to prefs before level 1 loads, so the first run counts as done even if
        // loading is interrupted.
        FirstRunDone();
        StartGame(1);
    }
    
    private void FirstRunDone()
    {
        firstRun = 0;
        Managers.Instance.Data.SetFirstRun(firstRun);
    }
    
    public void IncreaseMaxLevel()
    {
        levelMax++;
        // SetLevelMax calls AutoSave, so the new maximum is written to the file at once.
        Managers.Instance.Data.SetLevelMax(levelMax);
    }
    
    public void SetLevelCurrent(int newValue)
    {
        levelCurrent = newValue;
    }
    
    public void ResetLevelCurrent()
    {
        // Uses level 0, while StartGameOnFirstRun and the saved defaults use level 1.
        SetLevelCurrent(0);
    }
    
    ///  Метод, который сохраняет состояние сэйвов и префсов при выходе из приложения ///
    private void OnApplicationPause(bool pauseStatus)
    {
        // Only when the app goes into pause, not when it resumes.
        if (pauseStatus)
        {
            ExitEvents();
        }
    }

    private void OnApplicationQuit()
    {
        ExitEvents();
    }

    private void ExitEvents()
    {
        const string eventName = "Quit Screen";
        // The GameStates value is sent as its int under the "Screen" key.
        var data = new Dictionary<string, object>
        {
            { "Screen", (int)state }
        };
        Analytics.CustomEvent(eventName, data);
    }
}
