using System;
using System.IO;
using UnityEngine;
using UnityEngine.Tilemaps;
using Xunit;

// The engine is one static world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Test helpers: a fresh engine with an empty save folder, and the console's output.
static class Fresh
{
    public static string Folder()
    {
        Engine.Reset();
        string dir = Path.Combine(Path.GetTempPath(), "wifi-tests", Guid.NewGuid().ToString("N"));
        Application.persistentDataPath = dir;
        SaveLoadScript.Setup();
        SaveLoadScript.SetUpFolders();
        return SaveLoadScript.levelsFilepath;
    }

    // The start, as the README runs it, in a new save folder.
    public static string Start()
    {
        string dir = Folder();
        Player.Boot(Application.persistentDataPath);
        return dir;
    }

    // Input lines of the start; gives what it prints.
    public static string Play(params string[] lines) => Output(() =>
    {
        foreach (string line in lines)
        {
            Player.Do(line);
            Player.ChangedTexts().ForEach(Console.WriteLine);
        }
    });

    public static Building Building(int width = 60, int height = 16)
    {
        return new Building(width, height, new GameObject("Coverage").AddComponent<Tilemap>(), new Tile(), false);
    }

    public static string Output(Action action)
    {
        var old = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { action(); }
        finally { Console.SetOut(old); }
        return log.ToString();
    }
}
