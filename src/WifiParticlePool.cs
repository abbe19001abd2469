using UnityEngine;

/// <summary>
/// WifiParticlePool - A script to handle the creation and destruction of wifi particles
/// ideally allows us to minimize the freezing when we start the game/serialize them
/// Instead of building/destroying particle wifis when we need, we simply prebuild a bunch at the start of the program.
/// Then, in respose to game requrests, we can simply return a prebuilt instance of the wifi. When the wifi dies, they
/// return themselves to the "inactiveWifis" list.
/// </summary>
public class WifiParticlePool : MonoBehaviour {
    // prefab reference
    public GameObject particlePrefab;
    // objects stored in the scene
    private GameObject[] activeParticles;
    private GameObject[] inactiveParticles;

    // how many to spawn at the start, cannot resize arrays after spawning
    public int numberPrespawn = 1000;

    // how many particles are currently active and inactive
    int numActive = 0;
    int numInactive = 0;

    // Use this for initialization
	void Start () {
        // allocate storage for the particles
        activeParticles = new GameObject[numberPrespawn];
        // Both arrays get the full capacity because at any moment every prespawned particle is in
        // exactly one of them.
        inactiveParticles = new GameObject[numberPrespawn];

        // spawn them
        SpawnPrespawn();
	}

    private void SpawnPrespawn()
    {
        Debug.Log("Spawning a ton");
        for (int i = 0; i < numberPrespawn; i++)
        {
            GameObject go = Instantiate(particlePrefab);
            
            WiFiParticle wifiScript = go.GetComponent<WiFiParticle>();
            wifiScript.particlePool = this;
            // Particles start inactive, so the first frame creates the objects without simulating
            // a thousand of them.
            go.SetActive(false);
            inactiveParticles[i] = go;
        }

        numInactive = numberPrespawn;
    }

    // retruns a new wifi with strength 1.0f
    public GameObject SpawnNew()
    {
        return SpawnNew(1f);
    }

    // returns a new wifi with a designated strength
    public GameObject SpawnNew(float strength)
    {
        if (numInactive > 0)
        {
            // Inactive particles are used like a stack from the end of the array, so taking and
            // returning a particle is constant time.
            numInactive--;
            // Activate the new wifi in the scene
            GameObject go = inactiveParticles[numInactive];
            WiFiParticle wifiScript = go.GetComponent<WiFiParticle>();
            // Reset runs before SetActive so the particle's first FixedUpdate does not carry
            // strength or timers over from its last use.
            wifiScript.Reset();
            go.SetActive(true);
            inactiveParticles[numInactive] = null;

            // store the index in the array so its easy to store its current instance position in the pool
            activeParticles[numActive] = go;
            // The slot index is stored on the particle so DestroyParticle can find it without
            // searching the active array.
            wifiScript.particlePoolIndex = numActive;
            wifiScript.particlePool = this;

            wifiScript.SetInitialStrength(strength);
                numActive++;
            return go;
        }
        else
            return null;   
    }

    // returns a wifi to the inactive pool and turns it off
    public void DestroyParticle(GameObject go, WiFiParticle particle)
    {
        particle.Reset();
        int elementIndex = particle.particlePoolIndex;
        particle.particlePool = this;

        // Both guards assume every particle comes back exactly once through this method with the
        // index SpawnNew gave it.
        if (activeParticles[elementIndex] != go)
            Debug.LogError("SDFLKJSDLKFJSLKDFJLSKDJFLKSJDFLKSJDFLKSJDFL");

        if (numActive > 1)
        {
            // Swap-remove keeps active entries packed in the first numActive slots; the moved
            // particle's stored index has to be rewritten or its own later return would clear the
            // wrong slot.
            activeParticles[elementIndex] = activeParticles[numActive - 1];
            activeParticles[elementIndex].GetComponent<WiFiParticle>().particlePoolIndex = elementIndex;
            activeParticles[numActive - 1] = null;
        }

        if (numInactive < 0)
            Debug.Log(numInactive);

        if (numInactive >= numberPrespawn)
            Debug.Log(numInactive);

        try
        {
            inactiveParticles[numInactive] = go;
        }
        catch (System.Exception)
        {
            Debug.Log("Happened");
            Debug.Log(numInactive);
        }
        numActive--;
        numInactive++;
        go.SetActive(false);
    }
}
