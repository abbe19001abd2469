/*
 * Checks the game's start and main menu by driving scenes through Fresh, whose Play method runs
 * script lines such as "click object method args", "wait seconds", "key" and "drag" and returns
 * the log it printed. Each test first gets a fresh levels folder from Fresh.Folder or Fresh.Start,
 * then reads the outcome from the log, from files in that folder, from Engine.objects and from
 * static state such as TileHouseScript.building.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The start and the main menu: default levels, level select, menu buttons and music.
public class StartTests
{
    [Fact]
    public void FirstStartWritesTheDefaultLevelsAndKeepsExistingOnes()
    {
        string dir = Fresh.Folder();
        // A level2.txt written before boot must survive it: the log then shows no default being
        // created for that slot.
        File.WriteAllText(dir + "level2.txt", "mine");
        string log = Fresh.Output(() => Player.Boot(Application.persistentDataPath));
        Assert.Contains("Creating default level 1", log);
        Assert.DoesNotContain("Creating default level 2", log);
        Assert.Equal("mine", File.ReadAllText(dir + "level2.txt"));
        string asset = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Levels", "level3.txt"));
        // A default level is the bundled asset text with one newline added at the end.
        Assert.Equal(asset + "\n", File.ReadAllText(dir + "level3.txt"));
        Assert.Equal(4, SaveLoadScript.GetLevelNames().Length);
        var select = GameObject.Find("LevelSelect").GetComponent<LevelSelectDisplay>();
        // The private totalLevelNum field is read by reflection to show the level select counted
        // the same four files.
        Assert.Equal(4, typeof(LevelSelectDisplay).GetField("totalLevelNum", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(select));
    }

    [Fact]
    public void LevelSelectOpensTheEditorOrThePlaySceneWithTheChosenFile()
    {
        string dir = Fresh.Start();
        var handler = GameObject.Find("LevelManager").GetComponent<LevelHandler>();
        // Indices start at 0, so 4 is one past the last of the four levels; the menu must stay
        // open.
        string log = Fresh.Play("click LevelManager setCurLevel 4", "wait 0.02");
        Assert.Contains("Error! Invalid levle number!", log);
        Assert.NotNull(GameObject.Find("Menu"));

        log = Fresh.Play("click LevelManager setEditMode true", "click LevelManager setCurLevel 0", "wait 0.02");
        Assert.DoesNotContain("Malformed", log);
        Assert.Equal(dir + "level1.txt", handler.getLevel());
        Assert.True(GameObject.Find("House").GetComponent<TileHouseScript>().editing);
        Assert.Null(GameObject.Find("Menu"));
        // This tile check proves level1.txt was really parsed, beyond the path being stored.
        Assert.Equal(Building.TILETYPE.Regular, TileHouseScript.building.buildingTiles[20, 1]);

        Fresh.Play("click LevelManager setEditMode false", "click LevelManager setCurLevel 2", "wait 0.02");
        Assert.Equal(dir + "level3.txt", handler.getLevel());
        Assert.False(GameObject.Find("House").GetComponent<TileHouseScript>().editing);
        Assert.NotNull(GameObject.Find("runButton"));
    }

    [Fact]
    public void MenuButtonsTitleFadeAndGoingHome()
    {
        Fresh.Start();
        var title = GameObject.Find("Title").GetComponent<Text>();
        Assert.True(title.alpha < 0.05f);
        Fresh.Play("wait 5");
        Assert.Equal(1f, title.alpha);

        File.Delete("null");    // left by a run of the unmended script
        Fresh.Play("click Menu clickEdit", "wait 0.02", "key S");
        Assert.True(GameObject.Find("House").GetComponent<TileHouseScript>().editing);
        // Saving with S from a fresh editor adds level5.txt beside the four defaults.
        Assert.Equal(Enumerable.Range(1, 5).Select(n => "level" + n + ".txt"),
                     Directory.GetFiles(SaveLoadScript.levelsFilepath).Select(Path.GetFileName).OrderBy(n => n));
        Assert.False(File.Exists("null"));
        Fresh.Play("click homeButton gohome", "wait 0.02");
        Fresh.Play("click Menu clickPlay", "wait 0.02");
        Assert.NotNull(GameObject.Find("runButton"));
        var manager = GameObject.Find("LevelManager");
        Fresh.Play("click homeButton gohome", "wait 0.02");
        Assert.NotNull(GameObject.Find("Menu"));
        Assert.Single(Engine.objects, o => o.name == "LevelManager");
        // Going home replaces the LevelManager, so only one exists, and it is a new object.
        Assert.NotSame(manager, GameObject.Find("LevelManager"));
        var menu = GameObject.Find("Menu");
        Fresh.Play("click Menu clickReturnToMenu");
        Assert.NotSame(menu, GameObject.Find("Menu"));

        Assert.Contains("quit", Fresh.Play("click Menu clickQuit"));
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void MusicStartsOnceAndTheRunMusicFollowsTheRunButton()
    {
        Fresh.Start();
        Fresh.Play("click LevelManager setCurLevel 0", "click homeButton gohome", "wait 0.04");
        var music = Engine.objects.Where(o => o.name.EndsWith("Music(Clone)")).ToList();
        // After one level and a return home, exactly these two music objects exist, in this order,
        // and both play.
        Assert.Equal(new[] { "MainMusic(Clone)", "TempMusic(Clone)" }, music.Select(o => o.name));
        Assert.All(music, o => Assert.True(o.GetComponent<AudioSource>().isPlaying));

        var run = music[1].GetComponent<AudioSource>();
        Fresh.Play("click LevelManager setCurLevel 0", "drag routerIcon 0 0", "click runButton activate", "wait 0.5");
        // The run music is at full volume while the run is going and falls to zero once 40 more
        // seconds have passed.
        Assert.Equal(1f, run.volume);
        Fresh.Play("wait 40");
        Assert.Equal(0f, run.volume);
    }
}
