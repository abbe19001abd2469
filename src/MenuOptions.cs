using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuOptions : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    /// <summary>
    /// Scene names must match the build settings exactly or loading fails.
    /// </summary>
    public void clickPlay()
    {
        SceneManager.LoadScene("testScene");
        

    }

    public void clickEdit()
    {
        SceneManager.LoadScene("sceneOne");


    }

    public void clickReturnToMenu()
    {
        SceneManager.LoadScene("mainMenu");

    }
    public void clickQuit()
    {
        print("quit");
        // Application.Quit does nothing in the editor, so the print shows the click happened.
        Application.Quit();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
