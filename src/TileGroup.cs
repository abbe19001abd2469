/*
 * A composite region whose coordinate set is the union of its subgroups' sets. It is valid only
 * when every subgroup is valid and the averaged strength over the union lies strictly between
 * minWiFi and maxWiFi. With the default minWiFi of 0, a tally of exactly 0 fails.
 */
using System.Collections.Generic;
using UnityEngine;

public class TileGroup : TileComposite
{
    // a set of all the different rectangles that the users can decide the coverage for

    

    [SerializeField]
    private TileComposite[] subGroups;
    [SerializeField]
    [Range(0, float.PositiveInfinity)]
    private float minWiFi = 0;
    [SerializeField]
    private float maxWiFi = float.PositiveInfinity;

    private void Start()
    {
        // TileRect subgroups fill their sets in Awake, so those sets are ready by the time this
        // Start runs.
        this.tileCoordinates = new HashSet<Vector2Int>();
        foreach (TileComposite comp in subGroups){

            this.tileCoordinates.UnionWith(comp.getCoordinates());
        }
    }

    public override bool validateCoverage()
    {
        foreach (TileComposite comp in subGroups){
            if (!comp.validateCoverage())
                return false;
        }

        float wifiTally = Tally();
        if(wifiTally > minWiFi && wifiTally < maxWiFi){
            return true;
        }
        return false;
    }
}
