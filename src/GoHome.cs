using UnityEngine;
using UnityEngine.SceneManagement;

public class GoHome : MonoBehaviour
{
    /// <summary>
    /// Removes the persistent level manager so the next menu visit starts with fresh level state.
    /// </summary>
    public void gohome()
    {
        // Destroy on a null result from Find is ignored by Unity, so this is harmless when no
        // manager exists.
        Object.Destroy(GameObject.Find("LevelManager")); //had to destroy level manager, so that the user isn't using the wrong level
        SceneManager.LoadScene("mainMenu");
    }
}
