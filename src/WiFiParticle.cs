using UnityEngine;

public class WiFiParticle : MonoBehaviour {
    private CoverageMap coverageMap;

    // Used to access the pool directly
    public WifiParticlePool particlePool;

    // Various physics variables needed to wotk
    private Collider2D coll;
    private Rigidbody2D rig;
    private SpriteRenderer rend;

    // Initial initial velocity
    public Vector3 MovementDirection = new Vector3(1, 0, 0);
    // Current Strength of the wifi
    public float strength = 0;
    // How long the wifi will last for
    private float lastsFor = 5;

    // A cooldown for allowing collisions to properly happen
    private float ignoreTime = 3.0f;

    // The two variables above have CONSTANT variables they get reset to
    public float ignoreTimeCONSTANT = 0.1f;
    public float lastsForCONSTANT = 5;

    // Index of the particle pool
    public int particlePoolIndex = -1;

    // Used for debugging weird inconsistencies
    private bool askedToBeDestroyed = false;

    // Usedto track if can properly collide with an object or not
    private bool inCollision = true;


    // Use this for initialization
    private void Start () {
        // The coverage map is taken from the building singleton, which has to exist before the
        // first pooled particle is activated.
        coverageMap = TileHouseScript.building.coverageMap;
        coll = GetComponent<Collider2D>();
        rend = GetComponent<SpriteRenderer>();
        // SpawnNew has already reset the particle and set its strength, so that strength is kept.
        float spawnStrength = strength;
        Reset();
        strength = spawnStrength;
    }

    // This class gets created/destroyed by the pool to optimize refreshing.
    /// <summary>
    /// Resets variables to be used to be initialized again later.
    /// Similar to Awake actually, but run in a different script with specific timings.
    /// </summary>
	public void Reset()
    {
        strength = 1.0f;
        // Fade rate is 1 / lastsFor per second from full strength, so with lastsForCONSTANT at 5 a
        // fresh particle reaches zero after 5 seconds; a lastsFor of zero would divide by zero.
        lastsFor = lastsForCONSTANT;
        ignoreTime = ignoreTimeCONSTANT;
        inCollision = true;
        askedToBeDestroyed = false;
    }
	
    // This code runs once per physics step
	private void FixedUpdate ()
    {
        // check if still in collision to make sure physics don't do yeet lol ahahahaa
        if (inCollision && ignoreTime > 0)
        {
            // Time.deltaTime inside FixedUpdate gives the fixed step, so ignoreTimeCONSTANT of 0.1
            // lasts 0.1 seconds of game time.
            ignoreTime -= Time.deltaTime;
            if (ignoreTime <= 0)
                inCollision = false;
        }

        // Make wifi strength visually respond to strength variable
        Color copy = rend.color;
        copy.a = strength;
        rend.color = copy;

        // Decrease the amount of strength it has
        strength -= (1 / lastsFor) * Time.deltaTime;

        // Move based on its current movement direction
        transform.position = new Vector3(
            transform.position.x + MovementDirection.x*Time.deltaTime,
            transform.position.y + MovementDirection.y*Time.deltaTime,
            0);

        // Update the coverage map
        TileHouseScript.building.coverageMap.StrongestWorldBased(transform.position.x, transform.position.y, strength);

        // Safely destroy the wifi beacon
        if (strength <= 0)
        {
            if (!askedToBeDestroyed)
            {
                // The flag stops a second return to the pool in a later step, which would put the
                // same object into the inactive array twice.
                askedToBeDestroyed = true;
                particlePool.DestroyParticle(gameObject, this);
            }
            else
                Debug.Log("Asked to be dstroy");
        }

    }

    // Used to figure out if it has left the other object's collision
    public void OnCollisionExit2D (Collision2D collision)
    {
        inCollision = false;
    }

    /// <summary>
    // The branching starts here - We've touched an object and we better figure out what to do!
    /// </summary>
    private void OnCollisionEnter2D(Collision2D box)
    {
        // A particle that starts inside a collider, or has just split, ignores contacts until the
        // grace period or a collision exit clears this flag.
        if (inCollision)
            return;
        // This will basically let us know where the collision happened pretty exactly, allows us to get the normal
        Vector3 normal = box.contacts[0].normal;

        // If the wifi hits a mirror (aka a reflective) then basically reflect it at the specified angle
        if (box.gameObject.tag == "Reflective")
        {
            MovementDirection = Vector3.Reflect(MovementDirection, normal);
        }

        if (box.gameObject.tag=="Regular")
        {
            // Setting inCollision again blocks further splits until the contact ends or ignoreTime
            // runs out, which stops one wall from splitting the same particle every step.
            inCollision = true;
            // Duplicate the wifi, cut its strength in half, and send it towards the new direction
            strength = strength / 2;
            // SpawnNew returns null once all prespawned particles are active, so the split can be
            // dropped and only this particle keeps the halved strength.
            GameObject go = particlePool.SpawnNew(strength);
            if (go != null)
            {
                WiFiParticle wifiScript = go.GetComponent<WiFiParticle>();
                // The child takes the reflected direction while this particle keeps going
                // straight, so a regular wall both passes and bounces the signal.
                wifiScript.SetInitialVel(Vector3.Reflect(MovementDirection, normal));
                wifiScript.SetInitialPos(transform.position);
                wifiScript.SetInitialStrength(strength);
            }
            else
            {
                print("OH boy");
            }
        }
    }

    // A bunch of functions that are useed to get things started
    public void SetInitialVel(Vector3 newMovementDirection)
    {
        MovementDirection = newMovementDirection;
    }

    public void SetInitialPos (Vector3 newPos)
    {
        transform.position = newPos;
    }

    public void SetInitialStrength (float newStrength)
    {
        strength = newStrength;
    }

    public void IgnoreCollision ()
    {

    }
}
