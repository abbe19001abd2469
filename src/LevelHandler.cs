using UnityEngine;

/// <summary>
/// Persistent manager holding the chosen level and edit mode across scenes.
/// </summary>
public class LevelHandler : MonoBehaviour
{
    public TextAsset defLevel1;
    public TextAsset defLevel2;
    public TextAsset defLevel3;
    public TextAsset defLevel4;

    public GameObject mainMusic;
    public GameObject tempMusic;

    private string curLevel;

    private bool editMode = false;


    // Start is called before the first frame update
    void Awake()
    {
        // Survives scene loads; GoHome destroys it to reset the choice.
        DontDestroyOnLoad(this.transform.gameObject);//super fancy, will make sure that the levelhandler inside this becomes a seperate gameobject that always exists following all transitions. You just need a way to reference it from outside, and I have one!
        // Runs in Awake, so default levels exist before any Start reads the folder.
        CreateDefaultLevels();
    }

    void Start()
    {
        // "null" is a plain string placeholder, not a null reference.
        curLevel = "null";

        SaveLoadScript.SetUpFolders();

        // Matches the clone name Unity gives an instantiated prefab, so music is spawned once per
        // session.
        if(GameObject.Find("MainMusic(Clone)") == null)
        {
            Instantiate(mainMusic);
            Instantiate(tempMusic);

        }
    }
    public void CreateDefaultLevels()
    {
        // The folder must exist before the existence checks and writes below.
        SaveLoadScript.SetUpFolders();
        // Only missing files are written, so edited or existing levels are never overwritten.
        if (!System.IO.File.Exists(Application.persistentDataPath + "/levels/level1.txt"))
        {//checks if level 1 exists. If it doesn't, creates it.
            Debug.Log("Creating default level 1");
            SaveLoadScript.SaveLevel(defLevel1.text, Application.persistentDataPath + "/levels/level1.txt");
        }
        if (!System.IO.File.Exists(Application.persistentDataPath + "/levels/level2.txt"))
        {//checks if level 2 exists. If it doesn't, creates it.
            Debug.Log("Creating default level 2");
            SaveLoadScript.SaveLevel(defLevel2.text, Application.persistentDataPath + "/levels/level2.txt");
        }
        if (!System.IO.File.Exists(Application.persistentDataPath + "/levels/level3.txt"))
        {//checks if level 3 exists. If it doesn't, creates it.
            Debug.Log("Creating default level 3");
            SaveLoadScript.SaveLevel(defLevel3.text, Application.persistentDataPath + "/levels/level3.txt");
        }
        if (!System.IO.File.Exists(Application.persistentDataPath + "/levels/level4.txt"))
        {//checks if level 4 exists. If it doesn't, creates it.
            Debug.Log("Creating default level 4");
            SaveLoadScript.SaveLevel(defLevel4.text, Application.persistentDataPath + "/levels/level4.txt");
        }
        
        //I would love to do this in a for loop, but text just doesn't process any nonliteral strings as a filename, so literally just in case anyone is gonna change the name and actually check the file is present, that is gonna be a big FU to them
        //this is a downside of moving game locally to the phone- I no longer have control of the specific contents of the game. Previously this would be done manually every time a new game was made, but I wouldn't have to code it in. I guess the upside is you aren't here reading this sentence.
    }
    /// <summary>
    /// sets the current level based on level number, which goes up from 0.
    /// </summary>
    /// <param name="i"></param>
    public void setCurLevel(int i)
    {

        // Indexes the sorted file list from 0, so index 0 is level1.txt.
        if(SaveLoadScript.GetLevelNames().Length > i)
        {
            curLevel = SaveLoadScript.GetLevelNames()[i];
            // Edit mode decides between the editor and play scenes.
            if (editMode)
                UnityEngine.SceneManagement.SceneManager.LoadScene("LevelEditor");
            else
                UnityEngine.SceneManagement.SceneManager.LoadScene("testScene");
        }
        else
        {
            print("Error! Invalid levle number!");
        }
    }

    public string getLevel()
    {
        return curLevel;
    }

    public void setEditMode(bool x)
    {
        editMode = x;
    }

    public bool getEditMode()
    {
        return editMode;
    }
    void Update()
    {

    }
}
