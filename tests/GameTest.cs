using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game afresh in the example host, with a save folder of its own, and reads
/// what it printed.
/// </summary>
public abstract class GameTest : IDisposable
{
    private readonly string folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid());
    private readonly StringWriter output = new StringWriter();
    private readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        Engine.Reset();
        Debug.isDebugBuild = false;
        Application.persistentDataPath = folder;
        Console.SetOut(output);
        Host.Start();
    }

    public void Dispose()
    {
        Engine.Reset();
        Console.SetOut(console);
        Directory.Delete(folder, true);
    }

    protected string SaveFile
    {
        get { return Path.Combine(folder, "Data.dat"); }
    }

    /// <summary>
    /// What was printed since the last call.
    /// </summary>
    protected string Printed()
    {
        string printed = output.ToString();
        output.GetStringBuilder().Clear();
        return printed;
    }

    protected static void Restart()
    {
        Host.Quit();
        Host.Start();
    }

    /// <summary>
    /// A start after the first run: the menu opens its second screen.
    /// </summary>
    protected static void SecondRun()
    {
        Managers.Instance.Data.SetFirstRun(0);
        Restart();
    }

    protected static UIElement Element(string name, UIType type)
    {
        return UnityEngine.Object.FindObjectsOfType<UIElement>().LastOrDefault(x => x.elementName == name && x.type == type);
    }

    protected static bool Shown(string name, UIType type = UIType.Overlay)
    {
        return Element(name, type) != null;
    }

    protected static string Label(string name, UIType type = UIType.Label)
    {
        return Element(name, type).GetComponentInChildren<Text>().text;
    }

    protected static bool Pressable(string name)
    {
        return Element(name, UIType.Button).GetComponent<Button>().interactable;
    }

    protected static float Fill(string name)
    {
        return Element(name, UIType.Image).GetComponent<Image>().fillAmount;
    }

    protected static GameObject PlayerCar
    {
        get { return Controllers.Instance.Player.player; }
    }

    /// <summary>
    /// Plays the menu's first run: Start loads level 1, and the countdown runs out.
    /// </summary>
    protected static void StartFirstLevel()
    {
        Host.Click("Start");
        Host.Wait(5);
    }

    /// <summary>
    /// Starts a level as its level button does, and lets the countdown run out.
    /// </summary>
    protected static void Play(int level)
    {
        Managers.Instance.Game.StartGame(level);
        Host.Wait(5);
    }

    /// <summary>
    /// The player's car reaches the active finish.
    /// </summary>
    protected static void Finish(string finish = "Finish")
    {
        Host.Move("Player", finish);
        Host.Trigger("OnTriggerEnter", finish);
    }
}
