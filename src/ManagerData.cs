/*
 * Holds the player's settings and progress for the other managers, and writes them to two stores.
 * Small settings go to PlayerPrefs. Cash, levels, car and economy-action records, the daily
 * challenge and last-session values go as one string-keyed dictionary into a binary file under the
 * persistent data path. Initialize fills everything and creates defaults when a store is empty or
 * unreadable; ManagerGame.Initialize reads these values, so it must run afterwards. Setters only
 * change memory unless they call SavePlayerSettings or AutoSave, so any other change reaches disk
 * on the next such call or when the app pauses or quits.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System;
using SunCubeStudio.Localization;

public class ManagerData : MonoBehaviour, IManager
{
    public int firstRun { get; private set; }
    public string steeringType { get; private set; }
    /// <summary>
    /// Combined with Application.persistentDataPath wherever the save file is read, written, backed
    /// up or deleted.
    /// </summary>
    private string fileNameForSavings = "Data.dat";

    public string language { get; private set; }
    public float volumeSound { get; private set; }
    public float volumeMusic { get; private set; }
    public int rateOffered { get; private set; }

    public int moneyCurrent { get; private set; }
    /// <summary>
    /// Kept in memory only and not part of the saved dictionary, so it starts at 0 on each launch.
    /// </summary>
    public int moneyReturn { get; private set; }
    public int levelMax { get; private set; }
    public List<EconomyActionSave> economyActionSavings { get; private set; }
    public List<CarSave> carSavings { get; private set; }
    public DailyChallenge dailyChallenge { get; private set; }
    public DateTime lastEnter { get; private set; }
    public int levelLastPlayed { get; private set; }
    public string carLastChosen { get; private set; }

    public EconomySettings economy { get; private set; }          // Стоимости цен. Заполняется из Resources.
    public CarsInitial carsSettingsInitial { get; private set; }  // Начальные параметры машин. Заполняется из Resources.

    public void Initialize()
    {
        LoadPlayerPrefs();
        LoadInitialData();
        // Runs last; if the file cannot be read, this also writes a fresh default file.
        LoadPlayerSavings();
    }
    
    public void AutoSave()
    {
        SavePlayerSavings();
    }

    public void SavePlayerSettings()
    {
        SavePlayerPrefs();
    }
    
    //---- Initial Data ---
    void LoadInitialData()
    {
        // The "as" casts give null instead of throwing if an asset is missing or of another type.
        economy = Resources.Load("Economy/Economy Settings") as EconomySettings;
        carsSettingsInitial = Resources.Load("Cars/Car Initial Settings") as CarsInitial;
    }
    public void UnloadResources()
    {
        // Releases both assets, but the two properties keep their references.
        Resources.UnloadAsset(economy);
        Resources.UnloadAsset(carsSettingsInitial);
    }

    //---- Player Prefs ---
    void CreatePlayerPrefs()
    {
        firstRun = 1;
        language = "English";
        volumeSound = 1;
        volumeMusic = 1;
        steeringType = "Arrows";
        rateOffered = 0;
    }
    void LoadPlayerPrefs()
    {
        // The "FirstRun" key marks that prefs were written before. When it is missing, as on first
        // launch or after ClearPlayerPrefs, all six defaults are created and saved together.
        if (PlayerPrefs.HasKey("FirstRun"))
        {
            firstRun = PlayerPrefs.GetInt("FirstRun");
            steeringType = PlayerPrefs.GetString("SteeringType");
            language = PlayerPrefs.GetString("Language Selected");
            volumeSound = PlayerPrefs.GetFloat("Volume Sound");
            volumeMusic = PlayerPrefs.GetFloat("Volume Music");
            // Only this read passes an explicit default of 0, so prefs written without this key
            // read as not offered.
            rateOffered = PlayerPrefs.GetInt("Rate Offered", 0);
        }
        else
        {
            CreatePlayerPrefs();
            SavePlayerPrefs();
        }
    }
    void SavePlayerPrefs()
    {
        PlayerPrefs.SetInt("FirstRun", firstRun);
        PlayerPrefs.SetString("SteeringType", steeringType);
        PlayerPrefs.SetString("Language Selected", language);
        PlayerPrefs.SetFloat("Volume Sound", volumeSound);
        PlayerPrefs.SetFloat("Volume Music", volumeMusic);
        PlayerPrefs.SetInt("Rate Offered", rateOffered);
        // Forces the write to disk now rather than leaving it for Unity's own flush.
        PlayerPrefs.Save();
    }
    
    // Setters for PlayerPrefs
    public void SetRateOffered(int newValue)
    {
        rateOffered = newValue;
        SavePlayerSettings();
    }
    
    public void SetSteeringType(string newValue)
    {
        steeringType = newValue;
        SavePlayerSettings();
    }
    
    public void SetFirstRun(int newValue)
    {
        firstRun = newValue;
        SavePlayerSettings();
    }
    
    public void SetVolumeMusic(float newValue)
    {
        // Memory only; the value reaches PlayerPrefs on the next SavePlayerSettings call, for
        // example from SetLanguage or SetFirstRun.
        volumeMusic = newValue;
    }
    
    public void SetVolumeSound(float newValue)
    {
        // Like the music volume, this is stored only when another setter calls SavePlayerSettings.
        volumeSound = newValue;
    }

    public void SetLanguage(string newValue)
    {
        language = newValue;
        SavePlayerSettings();
    }

    //---- Player Savings ---

    void CreatePlayerSavings()
    {
        // Fields are reset before the write, so the new file holds the defaults.
        ResetPlayerSavings();
        SavePlayerSavings();
    }

    void LoadPlayerSavings()
    {
        var filePath = Path.Combine(Application.persistentDataPath, fileNameForSavings);
        try
        {
            // Any failure here or in the casts below, such as a missing file, unreadable data, a
            // missing required key (KeyNotFoundException) or a value of another type
            // (InvalidCastException), jumps to the catch.
            var savings = DataSerializer.ReadBinaryFile<Dictionary<string, object>>(filePath);         // Вся сэйвинг система

            // Получение данных из сэйвинг системы
            moneyCurrent = (int)savings["Cash Current"];
            levelMax = (int)savings["Level Maximum"];
            carSavings = (List<CarSave>)savings["Cars Parameters"];
            economyActionSavings = (List<EconomyActionSave>)savings["Economy Actions States"];
            dailyChallenge = (DailyChallenge)savings["Daily Challenge"];
            lastEnter = (DateTime)savings["Last Enter"];

            object val;
            // These two keys are optional. A save without them still loads, with level 1 and car
            // "Bullet", the same defaults that ResetPlayerSavings uses.
            levelLastPlayed = savings.TryGetValue("Level Last Played", out val) ? (int)val : 1;
            carLastChosen = savings.TryGetValue("Car Last Chosen", out val) ? (string)val : "Bullet";
        }
        catch (Exception e)
        {
            // An unreadable save is kept beside the fresh one, not written over.
            if (File.Exists(filePath))
            {
                Debug.LogError("Savings could not be read and are kept in " + fileNameForSavings + ".bak: " + e.Message);
                // Overwrite is true, so an earlier .bak is replaced and only the latest unreadable
                // save is kept.
                File.Copy(filePath, filePath + ".bak", true);
            }
            // Resets every saved field, including any that were read before the failure, and
            // writes a new file.
            CreatePlayerSavings();
        }
    }

    void SavePlayerSavings()
    {
        // Так можно упаковать в сэйвинг систему
        var savings = new Dictionary<string, object>();
        // Each key must match the one LoadPlayerSavings reads; renaming a required key makes
        // existing files fail the cast and reset to defaults.
        savings.Add("Cash Current", moneyCurrent);
        savings.Add("Level Maximum", levelMax);
        savings.Add("Cars Parameters", carSavings);
        savings.Add("Economy Actions States", economyActionSavings);
        savings.Add("Daily Challenge", dailyChallenge);
        savings.Add("Last Enter", lastEnter);
        savings.Add("Level Last Played", levelLastPlayed);
        savings.Add("Car Last Chosen", carLastChosen);
        
        var filePath = Path.Combine(Application.persistentDataPath, fileNameForSavings);
        // The whole in-memory state replaces the file in one call.
        DataSerializer.WriteBinaryFile<Dictionary<string, object>>(savings, filePath);        // Собственно, сохранение системы в файл
    }

    void ResetPlayerSavings()
    {
        // Defaults for a fresh save: 5000 cash, level 1, empty car and action lists, and "Bullet"
        // as the chosen car.
        moneyCurrent = 5000;
        levelMax = 1;
        dailyChallenge = new DailyChallenge();
        carSavings = new List<CarSave>();
        economyActionSavings = new List<EconomyActionSave>();
        lastEnter = DateTime.Now;
        levelLastPlayed = 1;
        carLastChosen = "Bullet";
    }

    // Setters for PlayerSavings
    /// <summary>
    /// Setter for dailyChallenge
    /// </summary>
    /// <param name="dailyChallenge"> Класс для хранение параметров Daily Challenge </param>
    public void SetDailyChallenge(DailyChallenge dailyChallenge)
    {
        this.dailyChallenge = dailyChallenge;
    }

    public void SetLevelMax(int newValue)
    {
        levelMax = newValue;
        // Saves the whole file at once, so a reached level is on disk immediately.
        AutoSave();
    }

    public void SetCashReturn(int newValue)
    {
        // Memory only; never written to the save file.
        moneyReturn = newValue;
    }

    public void SetCarLastChosen(string newValue)
    {
        // Usually overwritten at exit by ExitEvents with the player manager's current car.
        carLastChosen = newValue;
    }
    
    public void SetLastPlayedLevel(int newValue)
    {
        levelLastPlayed = newValue;
    }

    public void UpdateAvailabilityOfCar(string carModel, bool available)
    {
        var carSave = GetCarSave(carModel);
        // Followed by AutoSave, so availability changes are on disk at once, unlike upgrades.
        carSave.available = available;
        AutoSave();
    }

    public void SaveCarUpgrades(string carModel, CarUpgrades upgrades)
    {
        var carSave = GetCarSave(carModel);
        // Copies the values into the stored upgrades object instead of replacing it; they are not
        // saved until the next AutoSave or exit.
        upgrades.CopyTo(carSave.upgrades);
    }

    public void UpdateEconomyActionDaytime(string id, DateTime newDayTime)
    {
        var actionsSave = GetActionSave(id);
        // Memory only until the next AutoSave or exit, like the level update below.
        actionsSave.lastHappened = newDayTime;
    }
    public void UpdateEconomyValueLevel(string id, int newLevel)
    {
        var actionsSave = GetActionSave(id);
        actionsSave.level = newLevel;
    }

    /// <summary>
    /// Задает значение текущему капиталу
    /// </summary>
    public void UpdateCash(int value)
    {
        // Replaces the total rather than adding to it; callers pass the new sum, as
        // WinDailyChallenge does with moneyCurrent plus the reward.
        moneyCurrent = value;
    }


    //---- Cars Save ---
    /// <summary>
    /// Загрузить сэйв для машины. Если отсутствует, то создать и добавить в список сэйвов
    /// </summary>
    /// <param name="model"> Модель машины </param>
    /// <returns> Сэйв для машины </returns>
    public CarSave GetCarSave(string model)
    {
        // Если сэйв для модели машины существует, вернуть его
        if (carSavings.Exists(x => x.model == model)) return carSavings.Find(x => x.model == model);    // for Unix 3.5
        
        // Если нет, то создать дефолтный сэйв для этой модели, добавить его в лист сэйвов и вернуть
        var newCar = new CarSave
        {
            model = model,
            available = false,
            upgrades = new CarUpgrades(),
        };
        // A model not seen before gets an entry that is unavailable and has default upgrades. Any
        // lookup, even a read, therefore adds it to the list that the next save writes; with
        // duplicate models, Find returns the first.
        carSavings.Add(newCar);
        return newCar;
    }

    /// <summary>
    /// Same lookup-or-create pattern as GetCarSave. A new id starts at level 0 with lastHappened
    /// set to DateTime.MinValue and is added to the saved list.
    /// </summary>
    public EconomyActionSave GetActionSave(string actionId)
    {
        if (economyActionSavings.Exists(x => x.id == actionId)) return economyActionSavings.Find(x => x.id == actionId);    // for Unix 3.5
        
        var newAction = new EconomyActionSave
        {
            id = actionId,
            lastHappened = DateTime.MinValue,
            level = 0,
        };
        economyActionSavings.Add(newAction);
        return newAction;
    }
    
    ///  TEST: мне нужны методы, которые вручную бы стирали Player Prefs и Player Savings ///
    [ContextMenu("Clear Prefs")]
    public void ClearPlayerPrefs()
    {
        // Removes every PlayerPrefs key, so the next LoadPlayerPrefs recreates the defaults; the
        // values in memory are not changed.
        PlayerPrefs.DeleteAll();
    }

    [ContextMenu("Clear Savings")]
    public void ClearPlayerSavings()
    {
        // Получение пути файла сэйвинг системы
        string filePath = Path.Combine(Application.persistentDataPath, fileNameForSavings);

        // Удаление файла сэйвов
        try
        {
            // File.Delete does not throw when the file is absent. Afterwards the next
            // LoadPlayerSavings fails to read, finds nothing to back up and creates defaults.
            // Values in memory stay, so an AutoSave or exit before then writes them back.
            File.Delete(filePath);
        }
        catch (Exception e)
        {
            Debug.LogError($"Something wrong with Player Savings File! {e.StackTrace}");
        }
    }
    
    [ContextMenu("Clear Savings&Prefs")]
    public void ClearAllSavings()
    {
        ClearPlayerPrefs();
        ClearPlayerSavings();
    }
    
    ///  Метод, который сохраняет состояние сэйвов и префсов при выходе из приложения ///
    private void OnApplicationPause(bool state)
    {
        // Runs only when the app goes into pause; resuming does nothing.
        if (state) ExitEvents();
    }

    private void OnApplicationQuit()
    {
        ExitEvents();
    }

    private void ExitEvents()
    {        
        // Records the time of leaving, then takes the level from ManagerGame and the car from
        // Managers.Instance.Player, so AutoSave writes current values.
        lastEnter = DateTime.Now;
        levelLastPlayed = Managers.Instance.Game.levelCurrent;
        carLastChosen = Managers.Instance.Player.car;
        AutoSave();
    }
}
