using System.Collections.Generic;
using UnityEngine;

public class Managers : MonoBehaviour
{
    public static Managers Instance;

    public ManagerData Data;
    public ManagerLanguage Language;
    public ManagerGame Game;
    public ManagerPlayer Player;
    public ManagerEconomy Economy;
    public ManagerAudio Audio;
    public ManagerAds Ads;
    public ManagerURL URL;

    private List<IManager> startUpSequence;

    /// <summary>
    /// The first instance becomes the singleton, lasts across scene loads and starts the
    /// managers; a later copy (the Menu scene loaded again) removes its whole GameObject, so its
    /// managers, never started, can't save over the player's data.
    /// </summary>
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
            StartUp();
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Data comes first; Game and Player read Data; Economy reads Data and Player.
    /// </summary>
    private void StartUp()
    {
        startUpSequence = new List<IManager>();
        startUpSequence.Add(Data);
        startUpSequence.Add(Language);
        startUpSequence.Add(Game);
        startUpSequence.Add(Player);
        startUpSequence.Add(Economy);
        startUpSequence.Add(Audio);
        startUpSequence.Add(Ads);
        startUpSequence.Add(URL);
        foreach (IManager item in startUpSequence)
        {
            item.Initialize();
        }
    }
}
