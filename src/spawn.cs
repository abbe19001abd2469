using UnityEngine;

/// <summary>
/// Fires rings of pooled particles from the router for the coverage map.
/// </summary>
public class spawn : MonoBehaviour
{
    //make use fo gameobject system to make cool stuff
    public GameObject wifi;
    public WifiParticlePool particlePool;

    public float wifiMaxSpeed = 5f;
    /// <summary>
    /// 720 particles give 0.5 degrees between neighbours.
    /// </summary>
    public int ballNumber = 720;
    public int numIterations = 8;
    public float countdownTimerCONSTANT = 5.0f;//Constant countdownTimer that never changes
    float countdownTimer = 0.0f;//mutable version
    /// <summary>
    /// Counts down to zero; each spawn uses up one ring.
    /// </summary>
    int iterationCount = 0;//Usually 0, but can be set higher and will decrement until iteration cout is done.

    void SpawnEverything()
    {
        SpawnEverything(0.0f);
    }

    void SpawnEverything(float initialAngle)
    {
        // Even spacing around a full circle.
        float theta = 360.0f / ballNumber;//get the angle needed to space the objects across the circle
        for (float i = 0; i < ballNumber; i++)//for (ballNumber) number of times
        {
            GameObject go = particlePool.SpawnNew();
            // A null result is skipped, so a ring may come out incomplete.
            if (go != null)
            {
                WiFiParticle WiFiScript = go.GetComponent<WiFiParticle>();
                WiFiScript.SetInitialVel(new Vector3(Mathf.Cos((i * theta + initialAngle) * Mathf.Deg2Rad) * wifiMaxSpeed, Mathf.Sin((i * theta + initialAngle) * Mathf.Deg2Rad) * wifiMaxSpeed, 0));
                WiFiScript.SetInitialPos(this.transform.position);
            }
        }
    }

    public void activate() { //spawn in all particles again
        // Clears the old coverage before new particles spread.
        TileHouseScript.building.coverageMap.Reset();
        TileHouseScript.building.coverageMap.dirty = true;
        iterationCount = numIterations;
        // Zero makes the first ring spawn on the next frame.
        countdownTimer = 0;
    }

    void Update()
    {
        if (iterationCount > 0)
        {
            countdownTimer -= Time.deltaTime;
            if (countdownTimer <= 0)//time to spawn again!
            {
                countdownTimer = countdownTimerCONSTANT;
                iterationCount--;

                // Shifts each ring by a fraction of the spacing; with 8 rings and 720 balls the
                // offsets run 0.0625 to 0.5 degrees.
                float angle = ((numIterations - iterationCount) / (float) numIterations) * 360/ballNumber; 
                SpawnEverything(angle);
            }
        }
    }


}
