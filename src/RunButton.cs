using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs one signal simulation and shows the coverage score once the timer ends.
/// </summary>
public class RunButton : MonoBehaviour
{
    [SerializeField]
    private GameObject message;
    public spawn spawnScript;
    [SerializeField]
    private Text scoreDisplay;
    [SerializeField]
    private GameObject pauseDisplay;

    [SerializeField]
    private float timeBeforeReset;


    private spawnRouter spwnrtr;

    public bool running = false;
    /// <summary>
    /// setSpawnedObject is called after spawning a router into the scene, because we can't access any of its parameters, because who knows when we can fetch them, using <see cref="GameObject.GetComponent{T}()"/> function or something similar
    /// </summary>
    public void setSpawnedObject(GameObject x)
    {
        // Both fields come from the spawned router; activate fails with a null reference if it
        // runs before a router is placed.
        spawnScript = x.GetComponent<spawn>();
        spwnrtr = x.GetComponent<spawnRouter>();
    }

    public void activate()
    {
        // Ignores presses while already running, so a second Invoke is never queued.
        if (!running)//if I wasn't running before, set up running
        {
            message.GetComponent<Text>().text = "Calculating.";
            running = true;
            message.SetActive(true);
                message.GetComponent<AnimateText>().startAnimation();

            spawnScript.activate();//activate spawner
            // Locks the router in place for the whole run.
            spwnrtr.canMove = false;
            // The run lasts timeBeforeReset seconds, then reset is called by name.
            Invoke("reset", timeBeforeReset);//make sure that after set amount of seconds, the reset function is called to stop running

        }
    }

    void reset()
    {
        message.SetActive(false);//make text invisible
        // Stops the dot animation so it does not keep running while hidden.
        message.GetComponent<AnimateText>().stopAnimation();
        running = false;
        float coverage = TileHouseScript.building.coverageMap.GetCoverage();//coverage as a percentage
        pauseDisplay.SetActive(true);//make pause display visible
        scoreDisplay.text = "Score is " + coverage;
        spwnrtr.canMove = true;
    }


}
