using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))] //everything that has one of these NEEDS a sprite renderer
public class ScoredNotTile : MonoBehaviour
{

    [Range(0f,100f)]
    public float wifiStrength;


    [SerializeField]
    private SpriteRenderer sprite;    //the sprite of this object

    private bool wifiHasChanged;

    public Vector2Int position;

    // Start is called before the first frame update
    void Start()
    {

        // Registers itself under its grid position. The handler's Awake must run first, and two
        // objects at the same position would make Add throw.
        ScoredTileHandler.instance.scoreTiles.Add(position, this);
        sprite.color = new Color(0.5f, .5f, .5f, .5f);

    }

    // Update is called once per frame
    void Update()
    {
        if (wifiHasChanged){
            sprite.color = new Color(1f - wifiStrength / 100f,wifiStrength / 100f,0f,.5f);
            wifiHasChanged = false;
        }
    }
    //when the notAtile is next to the router
    public void receiveSignal(float signalStrength){
        // Only a stronger signal up to 100 is kept; the recolour is deferred to Update.
        if ( signalStrength > wifiStrength && signalStrength <= 100)
        {
            wifiStrength = signalStrength;
            wifiHasChanged = true;
        }
    }
}
