/*
 * Drives the level editor only through input lines given to Fresh.Play, then checks the Building
 * model, the Walls tilemap and the box colliders under each wall parent. Each test begins with
 * Fresh.Start, whose folder is kept in dir so a save can be read back; OpenEditor then opens level
 * 1 for editing and empties its walls and zones. At and Cell take 30 and 8 off the tile indices,
 * which fits a 60 by 16 plan, so the 70-wide test works out its coordinates by hand. Zone cells
 * are a quarter unit: world x and y map to (x + 15) × 4 and (y + 4) × 4.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Tilemaps;
using Xunit;
using T = Building.TILETYPE;

// The level editor, played through the start's input lines.
public class EditorTests
{
    static string dir;

    static void OpenEditor()
    {
        dir = Fresh.Start();
        // E clears the walls; a right drag over the whole map and past it clears the zones.
        Fresh.Play("click LevelManager setEditMode true", "click LevelManager setCurLevel 0", "key E",
                   "key Tab", "mouse 1 -20 -20", "up 1 20 20", "key Tab");
        Assert.All(TileHouseScript.building.coverageMap.roomIndex.Cast<char>(), r => Assert.Equal((char)0, r));
    }

    // The world point at the middle of wall tile x, y.
    static string At(int x, int y) => string.Format(CultureInfo.InvariantCulture, "{0} {1}", (x - 30) / 2f + 0.25f, (y - 8) / 2f + 0.25f);

    static Tilemap Walls => GameObject.Find("Walls").GetComponent<Tilemap>();
    /// <summary>
    /// Cell(10, 3) is -20, -5, the cell holding the world point At(10, 3) = -9.75, -2.25; tiles are
    /// half a unit wide, and At adds a quarter to reach a tile's middle.
    /// </summary>
    static Vector3Int Cell(int x, int y) => new Vector3Int(x - 30, y - 8, 0);
    static BoxCollider2D[] Boxes(string parent) => GameObject.Find(parent).GetComponents<BoxCollider2D>();

    [Fact]
    public void KeysPickTheToolAndTheMousePaintsErasesMarksAndSaves()
    {
        OpenEditor();
        Assert.All(TileHouseScript.building.buildingTiles.Cast<T>(), t => Assert.Equal(T.None, t));
        Assert.Empty(Boxes("ReflectiveWalls"));

        // Thin walls are stored as Regular tiles and thick ones as Reflective, as the checks below
        // show.
        Assert.Contains("editorText: Placing Thin Walls", Fresh.Play("key Alpha2"));
        Fresh.Play("mouse 0 " + At(10, 3), "mouse 0 " + At(11, 3), "mouse 0 " + At(12, 3));
        Assert.Contains("editorText: Placing Thick Walls", Fresh.Play("key Alpha3"));
        Fresh.Play("mouse 0 " + At(30, 3), "mouse 0 " + At(30, 4));
        Assert.Contains("editorText: Placing Pillars", Fresh.Play("key Alpha1"));
        // The final count of five tiles shows that the click at 42, 8 with LeftShift held placed
        // nothing.
        Fresh.Play("mouse 0 " + At(40, 8), "mouse 0 " + At(41, 8), "mouse 0 " + At(42, 8) + " LeftShift");
        Fresh.Play("mouse 1 " + At(12, 3));
        // Delete, BackQuote and Backspace all switch to deleting, where a left click erases, as at
        // 41, 8.
        Assert.Contains("editorText: Deleting Walls", Fresh.Play("key Delete"));
        Assert.Contains("editorText: Placing Pillars", Fresh.Play("key Alpha1"));
        Assert.Contains("editorText: Deleting Walls", Fresh.Play("key BackQuote"));
        Assert.Contains("editorText: Placing Pillars", Fresh.Play("key Alpha1"));
        Assert.Contains("editorText: Deleting Walls", Fresh.Play("key Backspace"));
        Fresh.Play("mouse 0 " + At(41, 8));

        var tiles = TileHouseScript.building.buildingTiles;
        Assert.Equal(new[] { T.Regular, T.Regular, T.None }, new[] { tiles[10, 3], tiles[11, 3], tiles[12, 3] });
        Assert.Equal(new[] { T.Reflective, T.Reflective }, new[] { tiles[30, 3], tiles[30, 4] });
        Assert.Equal(new[] { T.Pillar, T.None }, new[] { tiles[40, 8], tiles[41, 8] });
        Assert.Equal(5, tiles.Cast<T>().Count(t => t != T.None));
        Assert.Equal("Regular", Walls.GetTile(Cell(10, 3)).name);
        Assert.Equal("Reflective", Walls.GetTile(Cell(30, 4)).name);
        Assert.Equal("Pillar", Walls.GetTile(Cell(40, 8)).name);
        Assert.Null(Walls.GetTile(Cell(12, 3)));
        Assert.Equal(Matrix4x4.identity, Walls.GetTransformMatrix(Cell(10, 3)));
        // The vertical tile is turned 90 degrees about z, where TRS gives m01 = 2(xy − wz) = −1.
        Assert.Equal(-1f, Walls.GetTransformMatrix(Cell(30, 4)).m01, 5);
        // One box is for the run at 10–11, 3 and one is for the lone pillar at 40, 8, which counts
        // as regular.
        Assert.Equal(2, Boxes("RegularWalls").Length);
        Assert.Single(Boxes("ReflectiveWalls"));
        Assert.Empty(Boxes("AbsorptiveWalls"));

        // Scoring zones: a left drag marks a rectangle, a right drag clears one.
        string log = Fresh.Play("key Tab");
        Assert.Contains("GeneralEditorText: Editing Scoring Zone;", log);
        Assert.Contains("editorText: Placing Scoring Zone", log);
        // The left drag marks zone cells 8 to 12 each way, 25 cells; the right drag to -12.5, -1.5
        // clears 8 to 10 each way, 9 cells, leaving 16, so 12, 12 stays and 10, 10 is cleared.
        Fresh.Play("mouse 0 -13 -2", "mouse 0 -12.5 -1.5", "up 0 -12 -1", "mouse 1 -13 -2", "up 1 -12.5 -1.5");
        var rooms = TileHouseScript.building.coverageMap.roomIndex;
        Assert.Equal(16, rooms.Cast<char>().Count(r => r == (char)1));
        Assert.Equal((char)1, rooms[12, 12]);
        Assert.Equal((char)0, rooms[10, 10]);
        // A press and release at one point clears only zone cell 12, 12.
        Assert.Contains("editorText: Deleting Scoring Zones", Fresh.Play("key Delete", "mouse 0 -12 -1", "up 0 -12 -1"));
        Assert.Equal(15, rooms.Cast<char>().Count(r => r == (char)1));
        Assert.Contains("GeneralEditorText: Editing Walls:", Fresh.Play("key Tab"));

        // S writes level index 0 to level1.txt in dir; loading that file into a new Building shows
        // that walls and zones both survive.
        Fresh.Play("key S");
        var saved = new Building(dir + "level1.txt", new GameObject("Coverage").AddComponent<Tilemap>(), new Tile(), true);
        Assert.Equal(tiles, saved.buildingTiles);
        Assert.Equal(rooms, saved.coverageMap.roomIndex);
        Assert.Equal(4, SaveLoadScript.GetLevelNames().Length);
    }

    [Fact]
    public void EachWallRunIsOneBoxAndAPillarJoinsItsStrongestNeighbour()
    {
        OpenEditor();
        Fresh.Play("key Alpha2", "mouse 0 " + At(2, 2), "mouse 0 " + At(3, 2), "mouse 0 " + At(4, 2));
        Fresh.Play("mouse 0 " + At(8, 2), "mouse 0 " + At(8, 3), "mouse 0 " + At(8, 4), "mouse 0 " + At(20, 10));
        Fresh.Play("key Alpha3", "mouse 0 " + At(30, 10), "key Alpha1", "mouse 0 " + At(31, 10), "mouse 0 " + At(5, 2));
        var regular = Boxes("RegularWalls").Select(b => (b.offset.x, b.offset.y, b.size.x, b.size.y)).ToList();
        Assert.Equal(3, regular.Count);
        // Tiles 2 to 5 at y 2, with the pillar at 5, 2 joined on: x runs from -14 to -12, centre
        // -13, width 2; y runs from -3 to -2.5, centre -2.75.
        Assert.Contains((-13f, -2.75f, 2f, 0.5f), regular);
        Assert.Contains((-10.75f, -2.25f, 0.5f, 1.5f), regular);
        Assert.Contains((-4.75f, 1.25f, 0.5f, 0.5f), regular);
        var reflective = Assert.Single(Boxes("ReflectiveWalls"));
        // Reflective 30, 10 with its pillar at 31, 10 makes one box from x 0 to 1.
        Assert.Equal((0.5f, 1.25f, 1f, 0.5f), (reflective.offset.x, reflective.offset.y, reflective.size.x, reflective.size.y));
    }

    [Fact]
    public void ALevelOfAnotherSizeIsDrawnBoxedAndPaintedAtItsOwnSize()
    {
        dir = Fresh.Start();
        // Here x tiles are offset by 35: tile 67, 4 is cell 32, -4, which holds the world point
        // 16.25, -1.75.
        var plan = Fresh.Building(70, 16);
        plan.SetTileType(65, 4, T.Regular);
        plan.SetTileType(66, 4, T.Regular);
        plan.SaveBuilding(dir + "level5.txt");
        Fresh.Play("click LevelManager setEditMode true", "click LevelManager setCurLevel 4", "key Alpha2", "mouse 0 16.25 -1.75");
        Assert.Equal(T.Regular, TileHouseScript.building.buildingTiles[67, 4]);
        Assert.Equal("Regular", Walls.GetTile(new Vector3Int(32, -4, 0)).name);
        var box = Assert.Single(Boxes("RegularWalls"));
        // The new tile joins the saved 65–66 run into one box from x 15 to 16.5, width 1.5.
        Assert.Equal((15.75f, -1.75f, 1.5f, 0.5f), (box.offset.x, box.offset.y, box.size.x, box.size.y));
    }

    [Fact]
    public void ZoneRectangleTakesCornersInEitherOrderAndStopsAtTheEdge()
    {
        OpenEditor();
        Fresh.Play("key Tab", "mouse 0 -12 -1", "up 0 -13 -2");
        var rooms = TileHouseScript.building.coverageMap.roomIndex;
        Assert.Equal(25, rooms.Cast<char>().Count(r => r == (char)1));
        Assert.Equal((char)1, rooms[8, 8]);
        // 40, 40 lies past the map, so the rectangle from cell 116, 28 stops at the last cell,
        // 119, 31: 4 by 4.
        Fresh.Play("mouse 0 14 3", "up 0 40 40");
        Assert.Equal(25 + 4 * 4, rooms.Cast<char>().Count(r => r == (char)1));
        Assert.Equal((char)1, rooms[116, 28]);
        Assert.Equal((char)1, rooms[119, 31]);
    }
}
