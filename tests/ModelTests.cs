/*
 * Calls the model classes directly, with no input lines: SaveLoadScript's file naming, Building's
 * text format, its wall and fill rules, the coverage map's scoring, and the House graph of pillars
 * and walls. Tests that touch files call Fresh.Folder first. Fresh.Building makes a plan of the
 * given size, or 60 by 16 when no size is given. Grids are indexed [x, y], and roomIndex and map
 * have two cells per tile each way, so a 60 by 16 plan has a 120 by 32 zone grid.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Tilemaps;
using Xunit;
using T = Building.TILETYPE;

// The plain classes: level storage and format, wall rules, coverage rules and the house model.
public class ModelTests
{
    [Fact]
    public void LevelStorageListsOverwritesAndPicksTheFirstFreeName()
    {
        string dir = Fresh.Folder();
        // Without a path, SaveLevel takes the first unused levelN.txt in the folder and returns
        // it.
        Assert.Equal(dir + "level1.txt", SaveLoadScript.SaveLevel("one"));
        Assert.Equal(dir + "level2.txt", SaveLoadScript.SaveLevel("two"));
        // With a path it overwrites that file; LoadLevel then returns the text with a trailing
        // newline.
        SaveLoadScript.SaveLevel("new", dir + "level1.txt");
        Assert.True(SaveLoadScript.LoadLevel(dir + "level1.txt", out string data));
        Assert.Equal("new\n", data);
        File.Delete(dir + "level1.txt");
        // The freed name 1 is reused even though level2 exists, so the search takes the first gap.
        Assert.Equal(dir + "level1.txt", SaveLoadScript.SaveLevel("again"));
        Assert.Equal(new[] { dir + "level1.txt", dir + "level2.txt" }, SaveLoadScript.GetLevelNames());
    }

    [Fact]
    public void LevelFormatLoadsAndSavesBackTheSame()
    {
        string dir = Fresh.Folder();
        var building = Fresh.Building();
        building.SetTileType(0, 0, T.Pillar);
        building.SetTileType(59, 15, T.Absorptive);
        building.SetTileType(3, 7, T.Reflective);
        building.coverageMap.roomIndex[119, 31] = (char)1;
        string path = building.SaveBuilding(dir + "plan.txt");
        string text = File.ReadAllText(path);

        var loaded = new Building(path, new GameObject("Coverage").AddComponent<Tilemap>(), new Tile(), false);
        Assert.Equal(60, loaded.width);
        Assert.Equal(16, loaded.height);
        Assert.Equal(building.buildingTiles, loaded.buildingTiles);
        Assert.Equal(building.coverageMap.roomIndex, loaded.coverageMap.roomIndex);
        loaded.SaveBuilding(path);
        Assert.Equal(text, File.ReadAllText(path));

        // A bad number is logged and read as 0: None.
        File.WriteAllText(path, text.Replace("\r\n1,0,", "\r\nx,0,"));
        string log = Fresh.Output(() => loaded = new Building(path, new GameObject("Coverage").AddComponent<Tilemap>(), new Tile(), false));
        Assert.Contains("Malformed tile: x", log);
        // Only that token is rejected: the rest of the file still loads.
        Assert.DoesNotContain("Malformed save file", log);
        Assert.Equal(T.None, loaded.buildingTiles[0, 0]);
        Assert.Equal(T.Reflective, loaded.buildingTiles[3, 7]);
    }

    [Fact]
    public void PillarTakesItsStrongestNeighbour()
    {
        Fresh.Folder();
        var building = Fresh.Building(5, 5);
        building.SetTileType(2, 2, T.Pillar);
        Assert.Equal(T.Regular, building.GetWallStrength(2, 2));
        building.SetTileType(1, 2, T.Regular);
        building.SetTileType(2, 1, T.Reflective);
        // A pillar takes the strongest of its neighbours, ranked Regular, then Reflective, then
        // Absorptive.
        Assert.Equal(T.Reflective, building.GetWallStrength(2, 2));
        building.SetTileType(2, 3, T.Absorptive);
        Assert.Equal(T.Absorptive, building.GetWallStrength(2, 2));
        // A wall tile gives its own type; an empty or out-of-grid cell gives None rather than an
        // exception.
        Assert.Equal(T.Regular, building.GetWallStrength(1, 2));
        Assert.Equal(T.None, building.GetWallStrength(0, 0));
        Assert.Equal(T.None, building.GetWallStrength(-1, 2));
    }

    [Fact]
    public void TileIsVerticalOnlyWithAFilledTileAboveOrBelow()
    {
        Fresh.Folder();
        var building = Fresh.Building(5, 5);
        building.SetTileType(1, 0, T.Regular);
        building.SetTileType(2, 0, T.Regular);
        building.SetTileType(4, 3, T.Regular);
        building.SetTileType(4, 4, T.Pillar);
        Assert.False(building.IsTileVertical(1, 0));
        Assert.True(building.IsTileVertical(4, 4));
        Assert.True(building.IsTileVertical(4, 3));
        // 4, 2 is empty but has a tile above it: only the neighbours above or below count.
        Assert.True(building.IsTileVertical(4, 2));
        Assert.False(building.IsTileVertical(5, 4));
    }

    [Fact]
    public void ClearFillCheckerboardAndRandomCoverTheWholeGrid()
    {
        Fresh.Folder();
        var building = Fresh.Building();
        building.FillBuilding();
        Assert.All(building.buildingTiles.Cast<T>(), t => Assert.Equal(T.Reflective, t));
        building.Checkerboard();
        Assert.Equal(T.Reflective, building.buildingTiles[0, 0]);
        Assert.Equal(T.None, building.buildingTiles[1, 0]);
        Assert.Equal(T.Reflective, building.buildingTiles[3, 1]);
        // Cells with x + y even are filled: 480 of 60 × 16 = 960.
        Assert.Equal(480, building.buildingTiles.Cast<T>().Count(t => t == T.Reflective));
        building.RandomizeBuilding();
        Assert.All(building.buildingTiles.Cast<T>(), t => Assert.True(t <= T.Absorptive));
        Assert.InRange(building.buildingTiles.Cast<T>().Count(t => t != T.None), 100, 400);
        Assert.Contains(T.Pillar, building.buildingTiles.Cast<T>());
        building.Clear();
        Assert.All(building.buildingTiles.Cast<T>(), t => Assert.Equal(T.None, t));
    }

    [Fact]
    public void CoverageKeepsTheStrongestAndScoresTheZoneWhenThereIsOne()
    {
        Fresh.Folder();
        var map = Fresh.Building(2, 1).coverageMap;
        // The larger touch stays, so 0.5 beats 0.25; 9, 0 lies outside the 4 by 2 cells of a 2 by
        // 1 plan and is ignored.
        map.StrongestTouch(0, 0, 0.5f);
        map.StrongestTouch(0, 0, 0.25f);
        map.StrongestTouch(9, 0, 1f);
        Assert.Equal(0.5f, map.map[0, 0]);
        // Cell 0, 0 is drawn at tilemap cell -2, -1, with a hue of 0.2777 times its strength.
        Assert.Equal(Color.HSVToRGB(0.2777f * 0.5f, 1f, 0.5f), map.tilemap.GetColor(new Vector3Int(-2, -1, 0)));
        map.StrongestTouch(1, 1, 1f);
        // With no zone, all 8 cells count: (0.5 + 1) / 8 × 100 = 18.75.
        Assert.Equal(1.5f / 8 * 100f, map.GetCoverage(), 3);
        map.roomIndex[0, 0] = (char)1;
        map.roomIndex[1, 1] = (char)1;
        // With zones, only zone cells count: (0.5 + 1) / 2 × 100 = 75.
        Assert.Equal(75f, map.GetCoverage(), 3);

        var copy = Fresh.Building(2, 1).coverageMap;
        copy.UnserializeRoomIndex(map.SerializeRoomIndex());
        Assert.Equal(map.roomIndex, copy.roomIndex);
    }

    [Fact]
    public void WallsAndPillarsLinkSplitAndUnlink()
    {
        var house = new House();
        Pillar a = new Pillar(0, 0), b = new Pillar(4, 0), c = new Pillar(2, 0);
        house.pillars.AddRange(new[] { a, b, c });
        var wall = new Wall(a, b, Wall.WALLTYPE.Reflective, house);
        house.walls.Add(wall);
        Assert.Same(wall, a.walls.Single());
        Assert.Same(wall, b.walls.Single());
        var reversed = new Wall(b, a, house);
        Assert.True(wall.Equals(reversed));
        Assert.Single(a.walls);

        // InsertBetween ends the wall at c and appends a wall from c to b, of the same type, to
        // house.walls; b now holds only the new wall.
        wall.InsertBetween(c);
        Wall second = house.walls[1];
        Assert.Same(c, wall.end);
        Assert.Same(c, second.start);
        Assert.Same(b, second.end);
        Assert.Equal(Wall.WALLTYPE.Reflective, second.wallType);
        Assert.Equal(new[] { second }, b.walls);
        Assert.Equal(2, c.walls.Count);

        house.Destroy(wall);
        Assert.Equal(new[] { second }, house.walls);
        Assert.Empty(a.walls);
        Assert.Equal(new[] { second }, c.walls);

        // Removing a pillar also removes its remaining wall and unlinks b.
        house.Destroy(c);
        Assert.Empty(house.walls);
        Assert.Empty(b.walls);
        Assert.Equal(new[] { a, b }, house.pillars);

        Assert.True(a.MoveCloseTo(3, 5));
        Assert.Equal((3, 5), (a.x, a.y));
    }
}
