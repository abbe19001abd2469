/*
 * A rectangular region whose coordinate set holds every cell from lowerLeft to upperRight
 * inclusive. For example, (0,0) to (2,1) gives 6 cells.
 */
using UnityEngine;

public class TileRect : TileComposite
{
    [SerializeField]
    private Vector2Int lowerLeft, upperRight;



    private void Awake()
    {
        for (int x = lowerLeft.x; x <= upperRight.x; x++)
        {
            for(int y = lowerLeft.y; y <= upperRight.y; y++)
                this.tileCoordinates.Add(new Vector2Int(x,y));
        }
    }

    public override bool validateCoverage()
    {
        // Always valid, so only the enclosing TileGroup's bounds check applies to its cells.
        return true;
    }
}
