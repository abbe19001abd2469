using System;
using UnityEngine;
using UnityEngine.Tilemaps;

[System.Serializable]
public class CoverageMap
{
    public int width;
    public int height;
    public Tilemap tilemap;         //The tilemap that contains all tiles relating to the coverage map
    public Tile tile;               //The tile that is to be repeated and used for tilemap.

    public float[,] map;            //Value of wifi strength for each grid
    public char[,] roomIndex;       //Value of room index: 0 = DANGER, 1 = WARZONE.

    public float scale = 4f;        //Scaling of tiles in tilemap to tiles in game.

    public bool dirty = false;      //If anything changes, this is marked as dirty and regenerated.

    public bool isEditing = false;

    public CoverageMap(int width, int height, Tilemap tilemap, Tile whiteTile, bool isEditing)
    {
        this.width = width;
        this.height = height;
        this.tilemap = tilemap;
        tile = whiteTile;
        this.isEditing = isEditing;
        roomIndex = new char[width, height];        //Made once, so Reset keeps the zones
        Reset();
    }

    public void SetMousedOverRoomID(char roomId)        //Mark the current tile mouse is over as part of the WARZONE.
    {
        Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        mousePos.z = 0;
        // Scale 4 maps world units to coverage cells, centred by half the grid size.
        int xtile = (int) Math.Floor(mousePos.x * scale) + width / 2;
        int ytile = (int) Math.Floor(mousePos.y * scale) + height / 2;
        if (xtile < 0 || xtile >= width || ytile < 0 || ytile >= height)        //Out of bounds
            return;
        roomIndex[xtile, ytile] = roomId;       //Mark as part of WARZONE.
    }

    public void SetMouseRectOverRoom(Vector3 mousePos1, Vector3 mousePos2, char roomID)
    {
        Vector3 mouse1 = Camera.main.ScreenToWorldPoint(mousePos1);
        Vector3 mouse2 = Camera.main.ScreenToWorldPoint(mousePos2);

        int x1tile = (int) Math.Floor(mouse1.x * scale) + width / 2;
        int y1tile = (int) Math.Floor(mouse1.y * scale) + height / 2;
        int x2tile = (int) Math.Floor(mouse2.x * scale) + width / 2;
        int y2tile = (int) Math.Floor(mouse2.y * scale) + height / 2;

        // Both corners are clamped into the grid, so a drag that ends outside still fills up to
        // the edge. Corner order does not matter because the loops use min and max.
        x2tile = Math.Max(0, x2tile);
        x2tile = Math.Min(this.width - 1, x2tile);
        x1tile = Math.Max(0, x1tile);
        x1tile = Math.Min(this.width - 1, x1tile);

        y2tile = Math.Max(0, y2tile);
        y2tile = Math.Min(this.height - 1, y2tile);
        y1tile = Math.Max(0, y1tile);
        y1tile = Math.Min(this.height - 1, y1tile);

        for(int x1 = Math.Min(x2tile, x1tile); x1 <= Math.Max(x2tile, x1tile); x1++)
        {
            for(int y1 = Math.Min(y2tile, y1tile); y1 <= Math.Max(y1tile, y2tile); y1++)
            {
                roomIndex[x1, y1] = roomID;
            }
        }
    }

    public string SerializeRoomIndex()
    {
        string outStr = "";
        // Written column by column in x-major order, with a trailing comma after every value.
        // UnserializeRoomIndex reads in the same order, so the two loops must stay matched.
        for(int x = 0; x < this.width; x++)
        {
            for(int y = 0; y < this.height; y++)
            {
                outStr += ((int)roomIndex[x, y]); //Add each element to string.
                outStr += ",";
            }
        }
        return outStr;
    }

    public void UnserializeRoomIndex(string inString)       //de-serializes room index from file.
    {
        string[] elements = inString.Split(new string[] { "," },
                                     System.StringSplitOptions.None);
        int index = 0;
        for(int x = 0; x < this.width; x++)
        {
            for(int y = 0; y < this.height; y++)
            {
                int i = 0;
                // An element that fails to parse, such as the empty one after the final comma,
                // leaves that cell unchanged.
                if(Int32.TryParse(elements[index], out i))
                {
                    roomIndex[x, y] = (char)i;      //Set each room index element to its parsed value.
                }
                else
                {
                    Debug.Log("ERROR LOADING SPECIAL PART");
                }
                index++;
            }
        }
    }

    /// <summary>
    /// The new map starts at zero, which means no signal everywhere; the room index is kept. Every
    /// cell is painted black.
    /// </summary>
    public void Reset()     //Set grid to blank (wifi strength goal)
    {
        map = new float[width, height];             //Set all elements to 0
        for (int x = 0; x < width; x++)             //Set all tiles on tilemap to black to avoid issues.
        {
            for (int y = 0; y < height; y++)
            {
                var tilePos = new Vector3Int(x - width / 2, y - height / 2, 0);
                // tile is one shared Tile asset, so setting its color before each SetTile affects
                // every cell that uses it.
                tile.color = Color.black;
                tilemap.SetTile(tilePos, tile);
            }
        }
        dirty = false;
    }

    public void SetTileColors()         //Sets all of tile colors to correct value. Called every frame that user is in editor.
    {
        tilemap.ClearAllTiles();
        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                var tilePos = new Vector3Int(x - width / 2, y - height / 2, 0);     //Set correct tile position on tilemap.

                if (isEditing)      //Higlight rooms blue with color
                {
                    if (roomIndex[x, y] == (char)1)
                    {
                        tile.color = new Color(0, 249, 255);
                        tilemap.SetTile(tilePos, tile);
                    }
                }
                else        //If not editing, then don'tbother coloring the regular red/blue tiles, checking if tile strength is 0 first.
                {
                    if (map[x, y] > 0f)
                    {
                        // Hue 0.2777 × strength runs from red at 0 toward green at 1, so strength
                        // is expected to lie between 0 and 1.
                        tile.color = Color.HSVToRGB(0.2777f * map[x, y], 1f, 0.5f);
                        tilemap.SetTile(tilePos, tile);
                    }
                }
                    
            }
        }
    }

    public void StrongestWorldBased(float inx, float iny, float strength)
    {
        // Subtracting 0.5 before truncating picks the cell that contains the world point rather
        // than the next one up.
        int x = (int)(inx * scale - 0.5f) + width / 2;
        int y = (int)(iny * scale - 0.5f) + height / 2;
        StrongestTouch(x, y, strength);
    }

    public void StrongestTouch(int x, int y, float strength)        //Correct wifi strength to inputted value.
    {
        if (x < 0 || x >= width || y < 0 || y >= height)
            return;
        // Only the strongest signal is kept per cell, so repeated touches with weaker values
        // change nothing.
        if (strength > map[x, y])
        {
            map[x, y] = strength;
            var tilePos = new Vector3Int(x - width / 2, y - height / 2, 0);     //Set position on tilemap
            tile.color = Color.HSVToRGB(0.2777f * strength, 1f, 0.5f);  //Color the tile accordingly
            tilemap.SetTile(tilePos, tile);
        }
    }

    /// <summary>
    /// The result is a mean from 0 to 100. Example: two zone cells at 0.5 and 1.0 give 1.5 / 2 ×
    /// 100 = 75.
    /// </summary>
    public float GetCoverage()          //Gets the coverage of the map. If there is any warzone marked, only inside the warzone counts as coverage.
    {
        float WARZONEDensitySum = 0;
        float regularDensitySum = 0;

        int WARZONETiles = 0;
        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                regularDensitySum += map[x, y];
                if (roomIndex[x, y] != (char)0)
                {
                    WARZONEDensitySum += map[x, y];
                    WARZONETiles++;
                }
            }
        }

        if (WARZONETiles > 0)
            return WARZONEDensitySum / WARZONETiles * 100f;
        else
            return regularDensitySum / map.Length * 100f;
    }
}
