// The start's scenes: builds the objects each Unity scene would hold ("mainMenu", "LevelEditor"
// and "sceneOne", the editor that clickEdit opens, "testScene"; the scenes themselves are not
// written) and sets their serialized fields, as a scene file does before Awake.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

/// <summary>
/// Builds the objects of each scene and fills their fields directly, so the engine can run them as
/// if a scene file had been loaded. Register stores one builder delegate per scene name in
/// Engine.scenes. The menu builder makes the music prefabs, a LevelHandler holding four default
/// level texts, and the menu UI. The editor and play scenes both start from House and differ in its
/// editing flag and in what is added around it. Private fields are filled through Set by name at
/// run time, so a renamed field fails only when that scene is built.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // Builders are stored, not run, so nothing exists until the engine loads a scene;
        // registering a name again replaces its earlier builder.
        Engine.scenes["mainMenu"] = MainMenu;
        // Both editor names build the same editing house; only the play scene passes false.
        Engine.scenes["LevelEditor"] = () => House(true);
        Engine.scenes["sceneOne"] = () => House(true);
        Engine.scenes["testScene"] = TestScene;
    }

    static void MainMenu()
    {
        var mainMusic = Engine.Prefab("MainMusic");
        mainMusic.AddComponent<AudioSource>();
        mainMusic.AddComponent<mainMusicHandler>();
        var tempMusic = Engine.Prefab("TempMusic");
        tempMusic.AddComponent<AudioSource>().volume = 0f;
        tempMusic.AddComponent<testMusic>();

        var handler = new GameObject("LevelManager").AddComponent<LevelHandler>();
        // Level(1) reads Levels/level1.txt under the program's base directory; a missing file
        // makes File.ReadAllText throw here, while the menu is being built.
        handler.defLevel1 = Level(1);
        handler.defLevel2 = Level(2);
        handler.defLevel3 = Level(3);
        handler.defLevel4 = Level(4);
        handler.mainMusic = mainMusic;
        handler.tempMusic = tempMusic;
        new GameObject("Menu").AddComponent<MenuOptions>();
        var title = new GameObject("Title").AddComponent<Text>();
        title.text = "Wi-Fi Coverage";
        title.gameObject.AddComponent<FancyMenuStuff>().Set("title", title);
        new GameObject("LevelSelect").AddComponent<LevelSelectDisplay>();
        MainCamera();
    }

    // The default levels shipped beside the scripts (src/Levels).
    static TextAsset Level(int n) => new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Levels", "level" + n + ".txt")));

    // The floor plan: its tilemaps, the house and the wall parents; the editor's texts when editing.
    static void House(bool editing)
    {
        var walls = new GameObject("Walls").AddComponent<Tilemap>();
        var coverage = new GameObject("Coverage").AddComponent<Tilemap>();
        var house = new GameObject("House").AddComponent<TileHouseScript>();
        house.editing = editing;
        house.coverageMapTilemap = coverage;
        house.coverageMapTile = new Tile { name = "Blank" };
        // Set returns the house itself, so the calls chain; each wall parent carries the tag of
        // its wall kind.
        house.Set("tilemap", walls)
             .Set("tiles", new List<Tile> { new Tile { name = "Blank" }, new Tile { name = "Pillar" }, new Tile { name = "Regular" },
                                            new Tile { name = "Reflective" }, new Tile { name = "Absorptive" } })
             .Set("RegularWallsParent", new GameObject("RegularWalls") { tag = "Regular" })
             .Set("ReflectiveWallsParent", new GameObject("ReflectiveWalls") { tag = "Reflective" })
             .Set("AbsorptiveWallsParent", new GameObject("AbsorptiveWalls") { tag = "Absorptive" });
        // Only the editor gets the two status texts, with their opening messages, and a home
        // button.
        if (editing)
        {
            house.editorText = new GameObject("editorText").AddComponent<Text>();
            house.editorText.text = "Placing Pillars";
            house.GeneralEditorText = new GameObject("GeneralEditorText").AddComponent<Text>();
            house.GeneralEditorText.text = "Editing Walls:";
            new GameObject("homeButton").AddComponent<GoHome>();
        }
        MainCamera();
    }

    static void TestScene()
    {
        House(false);
        var particle = Engine.Prefab("WiFiParticle");
        particle.AddComponent<SpriteRenderer>();
        particle.AddComponent<CircleCollider2D>();
        particle.AddComponent<Rigidbody2D>();
        particle.AddComponent<WiFiParticle>();
        var pool = new GameObject("WifiPool").AddComponent<WifiParticlePool>();
        pool.particlePrefab = particle;
        var router = Engine.Prefab("Router");
        var spawner = router.AddComponent<spawn>();
        spawner.wifi = particle;
        spawner.particlePool = pool;
        router.AddComponent<spawnRouter>();
        router.AddComponent<circleRenderScript>();

        // The canvas, in screen pixels.
        var inventory = Ui("Inventory", 100, 720);
        var routerIcon = Ui("routerIcon", 74, 74);
        var extenderIcon = Ui("extenderIcon", 74, 74);
        var runButton = Ui("runButton", 80, 26);
        var calculating = Ui("Calculating", 200, 30);
        var pauseDisplay = Ui("PauseDisplay", 300, 200);
        var pauseButton = Ui("pauseButton", 80, 26);
        var tasks = Ui("TasksPanel", 300, 80);
        calculating.AddComponent<AnimateText>();
        // Calculating and PauseDisplay start inactive; RunButton is given both, along with the
        // score Text on PauseDisplay.
        calculating.SetActive(false);
        var score = pauseDisplay.AddComponent<Text>();
        pauseDisplay.SetActive(false);
        // Set returns the RunButton, so run is the component that the router icon's drag script
        // receives as rnbtn.
        var run = runButton.AddComponent<RunButton>().Set("message", calculating).Set("scoreDisplay", score)
                           .Set("pauseDisplay", pauseDisplay).Set("timeBeforeReset", 40f);
        routerIcon.AddComponent<dragDropScript>().Set("rout", router).Set("rnbtn", run);
        pauseButton.AddComponent<toggleScript>().Set("pauseBox", pauseDisplay);
        inventory.AddComponent<UIPositionSetScript>().Set("routerIcon", routerIcon).Set("extenderIcon", extenderIcon)
                 .Set("pauseButton", pauseButton).Set("runButton", runButton).Set("calculatingText", calculating);
        tasks.AddComponent<Text>();
        tasks.AddComponent<tasksPanelScript>();
        new GameObject("homeButton").AddComponent<GoHome>();
    }

    static GameObject Ui(string name, float width, float height)
    {
        var go = new GameObject(name);
        // Only the size is set, through sizeDelta; no parent is given, so every UI object sits at
        // the root.
        go.AddComponent<RectTransform>().sizeDelta = new Vector2(width, height);
        return go;
    }

    static void MainCamera() => new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();

    // A serialized field, private ones too.
    public static T Set<T>(this T component, string field, object value)
    {
        // GetField looks on the static type T and returns null for a name it cannot find, so a
        // misspelt field throws NullReferenceException and private fields declared on a base class
        // are not found; SetValue throws ArgumentException when the value does not fit the field's
        // type.
        typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
        return component;
    }
}
