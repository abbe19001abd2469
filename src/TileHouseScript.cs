using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Unity editor behaviour for a floor-plan grid: reads keys and mouse each frame, edits the static
/// Building, and rebuilds the wall tilemap and the wall BoxCollider2D components after every
/// change.
/// </summary>
public class TileHouseScript : MonoBehaviour
{
    /* Inspector */
    [SerializeField]
    private Tilemap tilemap;

    [Header("Wall collider parents:")]
    [SerializeField]
    private GameObject ReflectiveWallsParent;
    [SerializeField]
    private GameObject RegularWallsParent;
    [SerializeField]
    private GameObject AbsorptiveWallsParent;
    public enum SELECTIONMODE        //Enumeration holding different modes. Eases switching between the modes
    {
        Thinwall,
        Thickwall,
        Window,
        Pillar,
        Delete      //used as an eraser.
    };

    /* Inspector - editable fields. Most of these are at least somewhat tunable */
    private string LevelFilepath = "";

    [Header("Background tilemap:")]
    public Tilemap coverageMapTilemap;
    public Tile coverageMapTile;

    public Text editorText;

    private Vector3 editingRoomsMousePos;

    public Text GeneralEditorText;

    /// <summary>
    /// Static, so other scripts reach the current plan without a reference; Start and
    /// BuildFromTextFile (when the file can be read) each replace it with a new instance.
    /// </summary>
    public static Building building;                       /// Contains grid of building and handler for coverage map.
    public int width = 60;                              /// Width of building
    public int height = 16;                             /// Height of building
    public int tileScaleWidth = 2;                      /// Scale of tiles to game objects (for prefabs)
    public int tileScaleHeight = 2;

    [SerializeField]
    private List<Tile> tiles;                           /// The different tile textures

    /* Variables as part of building process */
    public bool editing = false;                        /// Whether in editing mode
    private SELECTIONMODE selectionMode = SELECTIONMODE.Pillar;   /// The current selection mode 
    private bool hasRoomIDOriginMousePos = false;
    private char roomID = (char)0;
    private bool isEditingRooms = false;

    void Start()
    {
        LevelFilepath = "";
        // The first Building is replaced straight away by the one loaded from the LevelManager's
        // level path, so width and height then come from the file rather than the inspector
        // fields. If that file can't be read, the blank first Building and the empty path stay.
        building = new Building(width, height, coverageMapTilemap, coverageMapTile, editing);   //Initialize game
        LevelHandler handler = GameObject.Find("LevelManager").GetComponent<LevelHandler>();
        BuildFromTextFile(handler.getLevel());
        RemakeTilemap();
    }

    private void BuildFromTextFile(String filepath)
    {
        Building loaded = new Building(filepath, coverageMapTilemap, coverageMapTile, editing);
        if (loaded.coverageMap == null)     //A file that can't be read keeps the blank building and no path
            return;
        building = loaded;
        width = building.width;     //Colliders, tiles and mouse follow the loaded plan's size
        height = building.height;
        LevelFilepath = filepath;
    }

    void Update()
    {
        // The coverage tiles are cleared and repainted every frame, before the editing check, so
        // the coverage view refreshes even when editing is off.
        building.coverageMap.SetTileColors();
        if (!editing)           //If not editing, don't allow changing walls
            return;

        if (Input.GetKeyDown(KeyCode.E))     //Reset building
        {
            building.Clear();
            RemakeTilemap();
        }
        if (Input.GetKeyDown(KeyCode.Alpha1))          //Modes
        {
            if (!isEditingRooms)
            {
                selectionMode = SELECTIONMODE.Pillar;
                editorText.text = "Placing Pillars";
            }
            else
            {
                // In zone mode the number keys pick a room id rather than a wall type; 1 marks a
                // scoring zone and 0 clears one.
                roomID = (char)1;
                editorText.text = "Placing Scoring Zone";
            }
        }
        else if (Input.GetKeyDown(KeyCode.Alpha2) && !isEditingRooms)
        {
            selectionMode = SELECTIONMODE.Thinwall;
            editorText.text = "Placing Thin Walls";
        }
        else if (Input.GetKeyDown(KeyCode.Alpha3) && !isEditingRooms)
        {
            selectionMode = SELECTIONMODE.Thickwall;
            editorText.text = "Placing Thick Walls";
        }
        else if (Input.GetKeyDown(KeyCode.Delete) || Input.GetKeyDown(KeyCode.Backspace) ||
                 Input.GetKeyDown(KeyCode.BackQuote))
        {
            if (isEditingRooms)
            {
                editorText.text = "Deleting Scoring Zones";
                roomID = (char)0;
            }
            else
            {
                selectionMode = SELECTIONMODE.Delete;
                editorText.text = "Deleting Walls";
            }

        }

        if(Input.GetKeyDown(KeyCode.Tab))
        {
            // Tab toggles walls/zones and always resets to pillars and room id 1, so each mode
            // starts in a known state.
            isEditingRooms = !isEditingRooms;
            GeneralEditorText.text = !isEditingRooms ? "Editing Walls:" : "Editing Scoring Zone;";
            editorText.text = !isEditingRooms ? "Placing Pillars" : "Placing Scoring Zone";
            selectionMode = SELECTIONMODE.Pillar;
            roomID = (char)1;
        }

        if (Input.GetKeyDown(KeyCode.S))
        {
            // An empty path means the plan was never saved, so the parameterless SaveBuilding is
            // used and the path it returns is kept for later saves.
            if (LevelFilepath.Equals(""))
                LevelFilepath = building.SaveBuilding();
            else
                LevelFilepath = building.SaveBuilding(LevelFilepath);
        }

        HandleMouseInput();
    }

    void HandleMouseInput()
    {
        //Only handle input if actually editing

        if (Input.GetMouseButton(0))    //Handle building the house
        {
            if (!isEditingRooms)    //Editing walls
            {
                Vector2Int mousePosInt = GetMouseTilePos();
                // Holding either Shift erases in any wall mode, the same as Delete mode.
                if (selectionMode == SELECTIONMODE.Delete || Input.GetKey(KeyCode.RightShift) ||
                                                             Input.GetKey(KeyCode.LeftShift))
                {
                    building.SetTileType(mousePosInt.x, mousePosInt.y, Building.TILETYPE.None);        //Set the tile to nothing
                    RemakeTilemap();
                }
                else if (selectionMode == SELECTIONMODE.Thinwall)
                {
                    building.SetTileType(mousePosInt.x, mousePosInt.y, Building.TILETYPE.Regular);
                    RemakeTilemap();
                }
                else if (selectionMode == SELECTIONMODE.Thickwall)
                {
                    building.SetTileType(mousePosInt.x, mousePosInt.y, Building.TILETYPE.Reflective);
                    RemakeTilemap();
                }
                else if (selectionMode == SELECTIONMODE.Pillar)
                {
                    building.SetTileType(mousePosInt.x, mousePosInt.y, Building.TILETYPE.Pillar);
                    RemakeTilemap();
                }
                else if (selectionMode == SELECTIONMODE.Window)
                {
                    building.SetTileType(mousePosInt.x, mousePosInt.y, Building.TILETYPE.Window);
                    RemakeTilemap();
                }
            }
            else // editing rooms
            {
                // A zone drag stores only its start point; the rectangle is applied on release, so
                // holding the button across frames does not move the origin.
                if(!hasRoomIDOriginMousePos)
                {
                    editingRoomsMousePos = Input.mousePosition;
                    hasRoomIDOriginMousePos = true;
                }
            }
        }
        else if (Input.GetMouseButton(1))   //Handle erasing pieces
        {
            if(isEditingRooms)
            {
                if(!hasRoomIDOriginMousePos)
                {
                    editingRoomsMousePos = Input.mousePosition;
                    hasRoomIDOriginMousePos = true;
                }
            }
            else
            {
                Vector2Int mousePosInt = GetMouseTilePos();
                building.SetTileType(mousePosInt.x, mousePosInt.y, Building.TILETYPE.None);         //Set to nothing
                RemakeTilemap();
            }
        }
        else if(Input.GetMouseButtonUp(0))      //user let go of left mouse
        {
            if(isEditingRooms)
            {
                if(hasRoomIDOriginMousePos)
                {
                    // Left release paints the chosen room id (1, or 0 after Delete) over the dragged
                    // rectangle; right release below always writes 0 and clears it.
                    building.coverageMap.SetMouseRectOverRoom(editingRoomsMousePos, Input.mousePosition, roomID);
                    hasRoomIDOriginMousePos = false;
                }
            }
        }
        else if(Input.GetMouseButtonUp(1))      //user let go of right mouse
        {
            if(isEditingRooms)
            {
                if(hasRoomIDOriginMousePos)
                {
                    building.coverageMap.SetMouseRectOverRoom(editingRoomsMousePos, Input.mousePosition, (char)0);
                    hasRoomIDOriginMousePos = false;
                }
            }
        }
    }

    Vector2Int GetMouseTilePos()    //Convert mouse position to a Vector2Int 
    {
        Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        mousePos.z = 0;
        // World to grid index, with the grid centred on the origin. With width 60 and scale 2, x =
        // -15.0 gives floor(-30 + 30) = 0. Out-of-range results are rejected by SetTileType.
        return new Vector2Int((int)Math.Floor(mousePos.x * tileScaleWidth + width / 2), (int)Math.Floor(mousePos.y * tileScaleHeight + height / 2));
    }

    void RemakeCollisionBoxes()     //Handle making wall collisions over entire map
    {
        // Old colliders are destroyed before new ones are added; Destroy is deferred to the end of
        // the frame, so new and old components exist together until then.
        BoxCollider2D[] RegularColliders = RegularWallsParent.GetComponents<BoxCollider2D>();
        foreach (BoxCollider2D collider in RegularColliders)
            Destroy(collider);
        BoxCollider2D[] AbsorptiveColliders = AbsorptiveWallsParent.GetComponents<BoxCollider2D>();
        foreach (BoxCollider2D collider in AbsorptiveColliders)
            Destroy(collider);
        BoxCollider2D[] ReflectiveColliders = ReflectiveWallsParent.GetComponents<BoxCollider2D>();
        foreach (BoxCollider2D collider in ReflectiveColliders)
            Destroy(collider);

        // One cell of padding on each side lets the scans read index x+xmax or y+ymax one past the
        // grid without going out of range.
        int[,] alreadyApplied = new int[width + 2, height + 2];
        for (int x = 0; x < width; x++)
        {
            int xind = x + 1;   //x index in alreadyApplied;
            for (int y = 0; y < height; y++)
            {
                int yind = y + 1;   //y index in alreadyApplied
                if (alreadyApplied[xind, yind] == 0)    //Current tile not in collider
                {
                    Building.TILETYPE tilestrength = building.GetWallStrength(x, y);
                    if (tilestrength != Building.TILETYPE.None)     //if blank squares, don't need box collider
                    {
                        int xmax = 0, ymax = 0;
                        Building.TILETYPE curWallStrength = building.GetWallStrength(x, y);
                        // Greedy scan: grows along x while the wall strength matches, then the
                        // decrement leaves xmax as the offset of the last matching tile. A lone
                        // tile gives xmax = 0.
                        while (tilestrength == curWallStrength)     //scan horizontally for similar shapes
                        {
                            xmax++;
                            curWallStrength = building.GetWallStrength(x + xmax, y);
                            if (alreadyApplied[xind + xmax, yind] != 0)
                                break;
                        }
                        xmax--;
                        //scan vertically now
                        curWallStrength = building.GetWallStrength(x, y);
                        while (tilestrength == curWallStrength)     //scan vertically for similar shapes
                        {
                            ymax++;
                            curWallStrength = building.GetWallStrength(x, y + ymax);
                            if (alreadyApplied[xind, yind + ymax] != 0)
                                break;
                        }
                        ymax--;

                        float colxmin = 0, colymin = 0, colxmax = 0, colymax = 0, xoff = 0, yoff = 0, xdim = 0, ydim = 0;

                        // Each run becomes one collider along whichever axis is longer; ties,
                        // including single tiles, go horizontal. Only the tiles of that run are
                        // marked as applied.
                        if (ymax > xmax)        //Is a vertical wall            //ONLY USED BECAUSE CAMERA IS ROTATED
                        {
                            for (int j = 0; j <= ymax; j++)
                            {
                                alreadyApplied[xind, yind + j] = 1;
                            }
                            colxmin = x;
                            colymin = y;
                            colxmax = x + 1;
                            colymax = y + ymax + 1;
                            // Grid bounds become world units, centred the same way as
                            // GetMouseTilePos. With width 60, scale 2 and x = 10: xoff = (10 - 30)
                            // / 2 = -10.
                            xoff = (colxmin - width / 2) / tileScaleWidth;
                            yoff = (colymin - height / 2) / tileScaleHeight;
                            xdim = (colxmax - width / 2) / tileScaleWidth;
                            ydim = (colymax - height / 2) / tileScaleHeight;
                        }
                        else
                        {
                            for (int l = 0; l <= xmax; l++)
                            {
                                alreadyApplied[xind + l, yind] = 1;
                            }
                            colxmin = x;
                            colymin = y;
                            colxmax = x + xmax + 1;
                            colymax = y + 1;
                            xoff = (colxmin - width / 2) / tileScaleWidth;
                            yoff = (colymin - height / 2) / tileScaleHeight;
                            xdim = (colxmax - width / 2) / tileScaleWidth;
                            ydim = (colymax - height / 2) / tileScaleHeight;
                        }

                        // Pillars take Regular, Reflective or Absorptive through GetWallStrength,
                        // and each type is grouped under its own parent.
                        GameObject parent = RegularWallsParent;
                        switch (tilestrength)
                        {
                            case Building.TILETYPE.Reflective:
                                parent = ReflectiveWallsParent;
                                break;
                            case Building.TILETYPE.Absorptive:
                                parent = AbsorptiveWallsParent;
                                break;
                            case Building.TILETYPE.Regular:
                                parent = RegularWallsParent;
                                break;
                        }

                        BoxCollider2D col = parent.AddComponent<BoxCollider2D>();
                        var dim = new Vector2(xdim - xoff, ydim - yoff);
                        // Offset is the centre of the box: min corner plus half of its size.
                        col.offset = new Vector2(xoff + dim.x / 2, yoff + dim.y / 2);
                        col.size = dim;

                    }
                }
            }
        }
    }


    /// <summary>
    /// Every tile is redrawn from scratch, then the colliders are rebuilt, so both always match
    /// buildingTiles after any edit.
    /// </summary>
    void RemakeTilemap()            //Sets all tiles to be correct, and then calls RemakeCollisionBoxes().
    {
        tilemap.ClearAllTiles();
        for (int x = 0; x < building.width; x++)
        {
            for (int y = 0; y < building.height; y++)
            {
                if (building.buildingTiles[x, y] != Building.TILETYPE.None)
                {
                    // The tile list is indexed by fixed slots: 1 pillar, 2 regular, 3 reflective,
                    // 4 absorptive. The list needs at least five entries.
                    Tile t = tiles[1];      //Pillar
                    switch (building.buildingTiles[x, y])
                    {
                        case Building.TILETYPE.Pillar:
                            t = tiles[1];
                            break;
                        case Building.TILETYPE.Regular:
                            t = tiles[2];
                            break;
                        case Building.TILETYPE.Absorptive:
                            t = tiles[4];
                            break;
                        case Building.TILETYPE.Reflective:
                            t = tiles[3];
                            break;
                        case Building.TILETYPE.None:
                            t = null;
                            break;
                    }
                    if (t != null)
                    {
                        // Tilemap cells are shifted by half the grid so the building sits centred
                        // on the origin.
                        var tilePos = new Vector3Int(x - width / 2, y - height / 2, 0);
                        tilemap.SetTile(tilePos, t);

                        t.color = Color.white;

                        // A tile with a filled neighbour above or below is rotated 90 degrees so
                        // it is drawn as part of a vertical wall.
                        if (building.IsTileVertical(x, y)) //Current tile has something vertical near it
                            tilemap.SetTransformMatrix(tilePos, Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(0f, 0f, 90f), Vector3.one));
                    }
                }
            }
        }
        RemakeCollisionBoxes();
    }
}
