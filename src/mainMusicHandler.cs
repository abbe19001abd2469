using UnityEngine;

public class mainMusicHandler : MonoBehaviour
{
    public AudioSource aud;
    // Start is called before the first frame update
    void Start()
    {
        // Keeps the music object alive across scene loads so playback is not cut.
        DontDestroyOnLoad(this.gameObject);//this audio source is about to hate my guts!

        aud = GetComponent<AudioSource>();
        // Only starts playback if the clip is not already playing.
        if(aud.isPlaying == false)
        {
            aud.Play();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
