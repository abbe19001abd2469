/*
 * Scene singleton that collects every ScoredNotTile by cell position and turns them into a level
 * result. The result first requires the TileComposite tree to pass validateCoverage, then compares
 * the mean wifiStrength of all registered tiles with minScore.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

public class ScoredTileHandler : MonoBehaviour
{
    [SerializeField]
    private Tilemap map;
    [SerializeField]
    private float minScore;
    [SerializeField]
    private TileComposite tiles;

    private int mapSize;

    [HideInInspector]
    public Dictionary<Vector2Int, ScoredNotTile> scoreTiles; //kinda a mouthful

    public static ScoredTileHandler instance;




    private void Awake()
    {
        // Only the first handler becomes the instance. Later ones still build their own dictionary
        // but are not reached through instance.
        if(instance == null)
            instance = this;



        // Created in Awake so it exists before any ScoredNotTile.Start adds to it. Dictionary.Add
        // throws if two tiles report the same position.
        scoreTiles = new Dictionary<Vector2Int, ScoredNotTile>();
    }

    
    // Update is called once per frame
    void Update()
    {
        
    }

    public string showResults(){
        if (!tiles.validateCoverage()){
            return "Level failed due to failure to follow specifications";
        }

        float totalResults = 0f;

        foreach (var currTileObj in scoreTiles.Values)
        {
            totalResults += currTileObj.wifiStrength;
        }

        // minScore is compared with the average, sum / count, which the message shows.
        if (totalResults / scoreTiles.Count < minScore)
        {
            return "All specifications met but with only " + (totalResults/(scoreTiles.Count)) + "% coverage";
        }
        return  "Level successfully completed with " + (totalResults / (scoreTiles.Count)) +"% coverage";
    }
}
