using System.Collections.Generic;
using UnityEngine;

public abstract class TileComposite : MonoBehaviour
{
    // In the case of the base class, "Tally" adds up all the tiles in the
    // set and averages them out. However, depending on the subclasses,
    // also might do a few things differently. 
    protected HashSet<Vector2Int> tileCoordinates = new HashSet<Vector2Int>();

    public virtual float Tally(){
        float total = 0;
        foreach(Vector2Int pos in tileCoordinates){
            if (ScoredTileHandler.instance.scoreTiles.ContainsKey(pos))
                total += ScoredTileHandler.instance.scoreTiles[pos].wifiStrength;
        }
        // Divides by every coordinate, including those with no registered cell, which count as 0.
        // An empty set gives 0/0, which is NaN.
        return total/tileCoordinates.Count;
    }

    // TileGroups need to get the beginning and end tile coordinates.
    // therefore, the getCoordinates method exists.
    public virtual HashSet<Vector2Int> getCoordinates(){
        return tileCoordinates;
    }

    public abstract bool validateCoverage();
}
