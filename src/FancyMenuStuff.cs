using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The three button fields are assigned but not used.
/// </summary>
public class FancyMenuStuff : MonoBehaviour
{
    [SerializeField]
    private Text title;
    [SerializeField]
    private GameObject butOne;
    [SerializeField]
    private GameObject butTwo;
    [SerializeField]
    private GameObject butThree;
    // Start is called before the first frame update
    void Start()
    {
        // Near-instant fade to zero first, so the next call fades in from invisible.
        title.CrossFadeAlpha(0f, 0.001f, false);
        // Fades the title in over 5 seconds, ignoring time scale.
        title.CrossFadeAlpha(1f, 5f,false);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
