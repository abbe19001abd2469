using UnityEngine;

public class testMusic : MonoBehaviour
{
    /// <summary>
    /// Run music that fades in while a simulation runs and fades out otherwise.
    /// </summary>
    public AudioSource aud;
    // Start is called before the first frame update
    void Start()
    {
        DontDestroyOnLoad(this.gameObject);//this audio source is about to hate my guts!

        aud = GetComponent<AudioSource>();
        if (aud.isPlaying == false)
        {
            aud.Play();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Only acts in scenes with an object named runButton.
        if (GameObject.Find("runButton") != null)
        {
            GameObject a = GameObject.Find("runButton");
            RunButton bt = a.GetComponent<RunButton>();
            if (bt != null)
            {
                if(bt.running == true)//worst music algorithm EVER
                {   if(aud.volume < 1)
                    {
                        // Fades over half a second at a rate of 2 per second, clamped to 0 to 1.
                        aud.volume += 2 * Time.deltaTime;
                    }
                    if(aud.volume > 1)//make sure not to miss target
                    {
                        aud.volume = 1;
                    }
                }
                else
                {//reverse stuff
                    if (aud.volume > 0)
                    {
                        aud.volume -= 2 * Time.deltaTime;
                    }
                    if (aud.volume < 0)//make sure not to miss target
                    {
                        aud.volume = 0;
                    }
                }
            }
        }
    }
}
