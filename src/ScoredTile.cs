/*
 * A tile that sets up the GameObject spawned for each scored cell: it shifts the object by a
 * quarter unit on each axis and writes the cell position into its ScoredNotTile.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class ScoredTile : Tile
{

    private static Vector2 offset = new Vector2(.25f, .25f); //normalizing for where the gameobjects are

    public override bool StartUp(Vector3Int position, ITilemap tilemap, GameObject go)
    {
        if (go == null)
        {
            // Returning false when no GameObject is attached skips the setup below.
            return false;
        }

        go.transform.Translate(offset);
        // ScoredNotTile later uses this position as its key when it registers with
        // ScoredTileHandler.
        go.GetComponent<ScoredNotTile>().position = new Vector2Int(position.x, position.y);
        
        return true;
    }
}
