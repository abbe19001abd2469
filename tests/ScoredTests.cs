/*
 * Checks scored tiles and their handler, built by hand: TileRect and TileGroup fields are filled
 * through Set, and one prefab-backed ScoredTile is painted on a 2 by 2 tilemap. One frame lets the
 * handler make one object per cell. The second test starts play with a level that has no file.
 */
using UnityEngine;
using UnityEngine.Tilemaps;
using Xunit;

// Scored tiles on a tilemap, their handler and its coverage rules; a level chosen from no file.
public class ScoredTests
{
    static TileRect Rect(int x0, int y0, int x1, int y1)
    {
        return new GameObject("Rect").AddComponent<TileRect>()
            .Set("lowerLeft", new Vector2Int(x0, y0)).Set("upperRight", new Vector2Int(x1, y1));
    }

    static TileGroup Group(float minWiFi, float maxWiFi, params TileComposite[] subGroups)
    {
        return new GameObject("Group").AddComponent<TileGroup>()
            .Set("subGroups", subGroups).Set("minWiFi", minWiFi).Set("maxWiFi", maxWiFi);
    }

    [Fact]
    public void ScoredTilesRegisterKeepTheStrongestSignalAndGiveTheResult()
    {
        Fresh.Folder();
        // instance is static and may still hold an earlier test's handler.
        ScoredTileHandler.instance = null;
        var prefab = Engine.Prefab("Scored");
        prefab.AddComponent<ScoredNotTile>().Set("sprite", prefab.GetComponent<SpriteRenderer>());
        var tile = new ScoredTile { gameObject = prefab };
        var map = new GameObject("ScoredMap").AddComponent<Tilemap>();
        var handler = new GameObject("Handler").AddComponent<ScoredTileHandler>();
        // Row 0 must read 10 to 90, and row 1, in the nested group, must also read 30 or more;
        // passing needs a coverage of 50.
        handler.Set("minScore", 50f).Set("tiles", Group(10f, 90f, Rect(0, 0, 1, 0), Group(30f, float.PositiveInfinity, Rect(0, 1, 1, 1))));
        for (int x = 0; x < 2; x++)
            for (int y = 0; y < 2; y++)
                map.SetTile(new Vector3Int(x, y, 0), tile);
        Engine.Frame();

        Assert.Equal(4, handler.scoreTiles.Count);
        var corner = handler.scoreTiles[new Vector2Int(1, 1)];
        Assert.Equal(new Vector3(1.25f, 1.25f), corner.transform.position);
        Assert.Equal("Level failed due to failure to follow specifications", handler.showResults());

        void Signal(int y, float strength)
        {
            handler.scoreTiles[new Vector2Int(0, y)].receiveSignal(strength);
            handler.scoreTiles[new Vector2Int(1, y)].receiveSignal(strength);
        }
        Signal(0, 20f);
        Signal(1, 20f);
        // Row 1 at 20 is below its minimum of 30.
        Assert.Equal("Level failed due to failure to follow specifications", handler.showResults());
        Signal(1, 40f);
        Signal(1, 30f);
        Signal(1, 120f);
        Assert.Equal(40f, corner.wifiStrength);
        // Coverage is the mean: (20 + 20 + 40 + 40) / 4 = 30.
        Assert.Equal("All specifications met but with only 30% coverage", handler.showResults());
        Engine.Frame();
        Assert.Equal(new Color(0.6f, 0.4f, 0f, 0.5f), corner.GetComponent<SpriteRenderer>().color);
        // Colour goes to each cell's copy, not to the prefab.
        Assert.Equal(Color.white, prefab.GetComponent<SpriteRenderer>().color);
        Signal(0, 80f);
        // (80 + 80 + 40 + 40) / 4 = 60, which is over 50.
        Assert.Equal("Level successfully completed with 60% coverage", handler.showResults());
        Signal(0, 100f);
        Signal(1, 100f);
        // Row 0 at 100 is above its maximum of 90.
        Assert.Equal("Level failed due to failure to follow specifications", handler.showResults());
    }

    [Fact]
    public void LevelFromNoFileIsLoggedAndRunOnABlankPlan()
    {
        Fresh.Start();
        Assert.False(SaveLoadScript.LoadLevel(SaveLoadScript.levelsFilepath + "level9.txt", out string data));
        string log = Fresh.Play("click Menu clickPlay", "wait 0.02", "drag routerIcon 0 0", "click runButton activate", "wait 40");
        // The failed load is logged once, and play goes on with a 60-wide blank plan.
        Assert.Single(log.Split('\n'), line => line.Contains("Unable to load level null"));
        Assert.DoesNotContain("Exception", log);
        Assert.Equal(60, TileHouseScript.building.width);
        float score = TileHouseScript.building.coverageMap.GetCoverage();
        Assert.Contains("PauseDisplay: Score is " + score, log);
        Assert.InRange(score, 0f, 100f);
    }
}
