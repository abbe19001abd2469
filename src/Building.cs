/*
 * Holds a building floor plan as a grid of tile types and owns the CoverageMap that is built at
 * twice its width and height. It can be created blank or loaded from a save file. A save file is
 * plain text: the width and height, one comma-separated row of tile numbers for each y, then the
 * coverage map's room index line. GetWallStrength, SafeGetTiletype and IsTileVertical answer
 * per-tile questions, with coordinates outside the grid treated as empty. The Randomize, Fill,
 * Checkerboard and Clear methods overwrite every tile.
 */
using System;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Tilemaps;

[System.Serializable]
public class Building
{
    /// <summary>
    /// Values are written to save files as their integer positions (None 0 through Door 6), so
    /// reordering or inserting members changes what existing files load as.
    /// </summary>
    public enum TILETYPE
    {
        None,
        Pillar,
        Regular,
        Reflective,
        Absorptive,
        Window,
        Door
    }

    /* Variables building is made of */
    public TILETYPE[,] buildingTiles;      //The state of the building
    public int width;                   //Width of building
    public int height;                  //Height of building

    public CoverageMap coverageMap;     //Actual coverage values
    /// <summary>
    /// Must hold its final value before InitializeSelf runs, because it is handed to the
    /// CoverageMap there.
    /// </summary>
    bool isEditing = false;

    public Building(int inwidth, int inheight, Tilemap coverageMapTilemap, Tile coverageMapTile, bool inIsEditing)
    {
        // Set before InitializeSelf so the new CoverageMap gets the right editing flag.
        isEditing = inIsEditing;
        InitializeSelf(inwidth, inheight, coverageMapTilemap, coverageMapTile);
    }

    public Building(string filepath, Tilemap coverageMapTilemap, Tile coverageMapTile, bool inIsEditing)
    {
        isEditing = inIsEditing;
        // If the file cannot be read, InitializeSelf never runs, so buildingTiles and coverageMap
        // stay null and width and height stay 0.
        LoadBuilding(filepath, coverageMapTilemap, coverageMapTile);
    }

    private void InitializeSelf(int inwidth, int inheight, Tilemap coverageMapTilemap, Tile coverageMapTile)
    {
        width = inwidth;                                        //width
        height = inheight;                                      //height
        buildingTiles = new TILETYPE[width, height];            //Building itself
        // Each axis is doubled, so a 60 by 16 building gets a 120 by 32 coverage map.
        coverageMap = new CoverageMap(width * 2, height * 2, coverageMapTilemap, coverageMapTile, isEditing);        //Coverage map (size is double that of building)
    }

    /* Saving and loading functions */
    public string SaveBuilding(string filepath)
    {
        return SaveLoadScript.SaveLevel(SerializeToString(), filepath);
    }

    public string SaveBuilding()
    {
        return SaveLoadScript.SaveLevel(SerializeToString());
    }

    public void LoadBuilding(string filepath, Tilemap coverageMapTilemap, Tile coverageMapTile)
    {
        String fileContents;
        // On failure the building is left untouched, which for a new instance means coverageMap is
        // still null.
        if (SaveLoadScript.LoadLevel(filepath, out fileContents))
        {
            UnserializeFromString(fileContents, coverageMapTilemap, coverageMapTile);
            Debug.Log("Loaded from file");
        }
        else
        {
            Debug.Log("Unable to load level " + filepath);
        }
    }

    /* Serialize and unserialize from string building */
    private void UnserializeFromString(string inString, Tilemap coverageMapTilemap, Tile coverageMapTile)
    {
        // Accepts either CRLF or LF line endings: element 0 is width, 1 is height, 2 to height+1
        // are tile rows, and 2+height is the room index.
        string[] elements = inString.Split(new[] { "\r\n", "\n" },
                                     StringSplitOptions.None);
        // A failed TryParse sets the out value to 0 and only logs, so loading goes on with a
        // zero-sized grid.
        if(!Int32.TryParse(elements[0], out width))     //Set variables
        {
            Debug.Log("malformed width " + elements[0]);
        }
        if(!Int32.TryParse(elements[1], out height))
        {
            Debug.Log("malformed height " + elements[1]);
        }

        // Allocates new tile and coverage arrays sized from the file, discarding any earlier grid.
        InitializeSelf(width, height, coverageMapTilemap, coverageMapTile); //Initialize self with new values.
        if (elements.Length != 2 + height + 2)
            Debug.Log("Malformed save file. OOps. Length = " + elements.Length);

        for (int y = 0; y < height; y++)
        {
            string[] lineTiles = elements[2 + y].Split(new[] { "," },
                                     StringSplitOptions.None);
            for (int x = 0; x < width; x++)
            {
                int i = 0;
                // A token that does not parse stays 0 and becomes None. Parsed numbers are cast
                // without a range check.
                if(!Int32.TryParse(lineTiles[x], out i))
                {
                    Debug.Log("Malformed tile: " + lineTiles[x]);
                }
                buildingTiles[x, y] = ((TILETYPE)i);
            }
        }

        // The room index follows the last tile row, and its cell count is width*2 by height*2.
        String coverageMapArr = elements[2 + height];
        coverageMap.UnserializeRoomIndex(coverageMapArr);

        Debug.Log("Finished loading");
    }

    private string SerializeToString()
    {
        // For a 3 by 2 grid this produces "3", "2", two rows like "0,1,0", each ending in CRLF,
        // and then the room index with no line ending after it.
        string outString = width + "\r\n";
        outString += height + "\r\n";
        for(int y = 0; y < height; y++)
        {
            for(int x = 0; x < width; x++)
            {
                outString += ((int)buildingTiles[x, y]);
                // No comma follows the last value in a row, so splitting a row on commas gives
                // exactly width tokens.
                if (x < width - 1)
                    outString += ",";
            }
            outString += "\r\n";
        }
        outString += coverageMap.SerializeRoomIndex();
        return outString;
    }

    /* Getters and setters... that's all we have been doing lately. */
    public void SetTileType(int x, int y, TILETYPE tile)
    {
        // Coordinates outside the grid are only logged, so mouse clicks outside the plan change
        // nothing.
        if(x < 0 || x >= width || y < 0 || y >= height)
        {
            Debug.Log("out of bounds " + x + "," + y);
            return;
        }
        buildingTiles[x, y] = tile;
    }

    /// <summary>
    /// Wall tiles return their own type. Window, Door and None return None, so they get no
    /// collider. A pillar takes the strongest wall type among its four neighbours.
    /// </summary>
    public TILETYPE GetWallStrength(int x, int y)          //Determine the strongest of the walls bordering a certain tile.
    {
        if (x < 0 || x >= width || y < 0 || y >= height)
            return TILETYPE.None;
        if (buildingTiles[x, y] == TILETYPE.Regular)
            return TILETYPE.Regular;
        else if (buildingTiles[x, y] == TILETYPE.Reflective)
            return TILETYPE.Reflective;
        else if (buildingTiles[x, y] == TILETYPE.Absorptive)
            return TILETYPE.Absorptive;
        else if (buildingTiles[x, y] == TILETYPE.Pillar)
        {
            // The ranking is Absorptive above Reflective above Regular. A Reflective neighbour
            // only upgrades a Regular value, and an Absorptive neighbour always wins. For example,
            // a left neighbour that is Reflective followed by an upper neighbour that is
            // Absorptive gives Absorptive.
            var str = TILETYPE.Regular;
            var neighbour = SafeGetTiletype(x - 1, y);
            if (neighbour == TILETYPE.Reflective && str == TILETYPE.Regular)
            {
                str = TILETYPE.Reflective;
            }
            else if (neighbour == TILETYPE.Absorptive)
            {
                if (str == TILETYPE.Regular || str == TILETYPE.Reflective)
                    str = TILETYPE.Absorptive;
            }

            neighbour = SafeGetTiletype(x + 1, y);
            if (neighbour == TILETYPE.Reflective && str == TILETYPE.Regular)
            {
                str = TILETYPE.Reflective;
            }
            else if (neighbour == TILETYPE.Absorptive)
            {
                if (str == TILETYPE.Regular || str == TILETYPE.Reflective)
                    str = TILETYPE.Absorptive;
            }

            neighbour = SafeGetTiletype(x, y - 1);
            if (neighbour == TILETYPE.Reflective && str == TILETYPE.Regular)
            {
                str = TILETYPE.Reflective;
            }
            else if (neighbour == TILETYPE.Absorptive)
            {
                if (str == TILETYPE.Regular || str == TILETYPE.Reflective)
                    str = TILETYPE.Absorptive;
            }
            neighbour = SafeGetTiletype(x, y + 1);
            if (neighbour == TILETYPE.Reflective && str == TILETYPE.Regular)
            {
                str = TILETYPE.Reflective;
            }
            else if (neighbour == TILETYPE.Absorptive)
            {
                if (str == TILETYPE.Regular || str == TILETYPE.Reflective)
                    str = TILETYPE.Absorptive;
            }
            return str;
        }
        else
            return TILETYPE.None;
    }

    public TILETYPE SafeGetTiletype(int x, int y)      //Does a bounds check, so you don't have to.
    {
        if (x < 0 || x >= width || y < 0 || y >= height)
            return TILETYPE.None;
        else
            return buildingTiles[x, y];
    }

    /// <summary>
    /// Only the tiles directly above and below are checked, and any non-None type counts. On the
    /// first and last rows the missing neighbour is skipped, not read.
    /// </summary>
    public bool IsTileVertical(int x, int y)       //Determine if any tile bordering current tile is actually not a pillar
    {
        //Not vertical at ALL if edge of map
        if (x < 0 || x >= width || y < 0 || y >= height)
            return false;
        else
        {
            if (y != 0)
                if (buildingTiles[x, y - 1] != TILETYPE.None)
                    return true;
            if (y != height - 1)
                if (buildingTiles[x, y + 1] != TILETYPE.None)
                    return true;
            return false;
        }
    }


    public int GetWindowType(int x, int y)
    {
        return -1;
    }

    public void RandomizeBuilding()         //Currently used solely for debug
    {
        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                // About a quarter of tiles get a type. Random.Range with int bounds excludes the
                // maximum, so only types 1 to 4 (Pillar to Absorptive) are produced.
                if (UnityEngine.Random.value < .25)
                {
                    buildingTiles[x, y] = (TILETYPE)UnityEngine.Random.Range(1, 5);
                }
                else
                {
                    buildingTiles[x, y] = TILETYPE.None;
                }
            }
        }
    }

    public void FillBuilding()
    {
        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                buildingTiles[x, y] = TILETYPE.Reflective;
            }
        }
    }

    public void Checkerboard()
    {
        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                // Cells whose x and y share parity, such as (0,0) and (1,1), become Reflective.
                if ((y % 2 == 0 && x % 2 == 0) || (y % 2 == 1 && x % 2 == 1))
                    buildingTiles[x, y] = TILETYPE.Reflective;
                else
                    buildingTiles[x, y] = TILETYPE.None;
            }
        }
    }

    public void Clear()
    {
        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                buildingTiles[x, y] = TILETYPE.None;
            }
        }
    }

}
