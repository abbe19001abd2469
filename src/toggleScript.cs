using UnityEngine;

public class toggleScript : MonoBehaviour
{
    [SerializeField]
    private GameObject pauseBox;
    public void togglePause()
    {
        // Shows the box if hidden and hides it if shown.
        pauseBox.SetActive(!pauseBox.activeSelf);//sets itself to be the opposite of active whatever it currently is
    }
}
