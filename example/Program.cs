using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Starts the game in the host and reads its commands from standard input, one a line.
/// --debug makes a debug build; --data DIR keeps the saves in DIR.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Debug.isDebugBuild = args.Contains("--debug");
        int data = Array.IndexOf(args, "--data");
        if (data >= 0)
        {
            Application.persistentDataPath = args[data + 1];
        }
        Console.WriteLine("Saves in " + Application.persistentDataPath);
        Host.Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!Host.Execute(line))
            {
                return;
            }
        }
        Host.Quit();
    }
}
