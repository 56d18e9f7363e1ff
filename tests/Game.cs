using System;
using System.IO;
using UnityEngine;

/// <summary>Launches the game through the host as a player does, each new player in a save folder of its own.</summary>
public static class Game
{
    public static StringWriter Output;
    public static string SaveDir;

    /// <summary>Starts the program and taps the start button; the Main scene is running after it.</summary>
    public static void Launch(bool newPlayer = true, string lang = null)
    {
        Open(newPlayer, lang);
        Run("click Canvas/StartBtn", "wait 0.5");
    }

    /// <summary>Starts the program on its Start scene.</summary>
    public static void Open(bool newPlayer = true, string lang = null)
    {
        if (newPlayer || SaveDir == null)
        {
            SaveDir = Path.Combine(Path.GetTempPath(), "dressup-tests", Guid.NewGuid().ToString("N"));
        }
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", SaveDir);
        Environment.SetEnvironmentVariable("LANG", lang);
        Engine.Reset();
        Output = new StringWriter();
        Console.SetOut(Output);
        Host.Start();
    }

    public static void Run(params string[] lines)
    {
        foreach (var line in lines)
        {
            Host.Run(line);
        }
    }

    public static GameObject Find(string path) => Engine.Find(path);

    public static T Get<T>(string path) => Engine.Find(path).GetComponent<T>();

    public static bool Printed(string text) => Output.ToString().Contains(text);

    public static User Player => DataManager.Instance.DataUser;
}
