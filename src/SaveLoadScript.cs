using UnityEngine;
using System.IO;
using System.Linq;


//All of these are static because we don't want to deal with initalizing new script objects
public static class SaveLoadScript//all my functions can be called statically
{
    /// <summary>
    /// Static initializer; Setup reassigns both paths in case they must be refreshed later.
    /// </summary>
    static string baseFilepath = Application.persistentDataPath;
    public static string levelsFilepath = baseFilepath + "/levels/";
    //strings of relevant filepaths


    public static void Setup()
    {   //changes the levelsFilepath to be an existing levels folder, regardless of what platform this is built on
        baseFilepath = Application.persistentDataPath;
        levelsFilepath = baseFilepath + "/levels/";
    }
    public static string[] GetLevelNames()
    {
        // Calling this on every read means the folder always exists before GetFiles, which would
        // otherwise throw.
        SetUpFolders();//make sure the folders we are about to read from actually exist
        //provide an array of file paths to serialized Room information, sorted so level2 comes before level10
        return Directory.GetFiles(levelsFilepath).OrderBy(f => f.Length).ThenBy(f => f, System.StringComparer.Ordinal).ToArray();
    }

    /// <summary>
    /// CreateDirectory is only reached when the folder is missing.
    /// </summary>
    public static void SetUpFolders()
    {
        //checks to see whether the level directory exists, if not, create it
        if (!Directory.Exists(levelsFilepath))
        {
            Directory.CreateDirectory(levelsFilepath);
        }
    }

    /// <summary>
    /// filename is a full path; the parent folder must already exist or the writer throws.
    /// </summary>
    public static string SaveLevel(string levelData, string filename)
    {      //save file with very specific filename and contents

        // false means overwrite, so an existing file's old contents are replaced.
        StreamWriter sw = new StreamWriter(filename, false);//creates a new or overwrites the file with that filename
        // WriteLine adds a trailing newline after the data.
        sw.WriteLine(levelData);//write the levelData (which should be a serialized room object)
        sw.Close();
        return filename;
    }

    /// <summary>
    /// Picks the first free name from level1.txt upward; with level1 and level2 taken it writes
    /// level3.txt.
    /// </summary>
    public static string SaveLevel(string LevelData)
    {
        SetUpFolders();//make sure the folders we are about to save into actually exist
        //saves a level with the same contents, but filename is chosen based on existing files, so as to not overwrite
        int i = 1; //start counting at 1
        while (File.Exists(levelsFilepath + "level" + i + ".txt"))
        {
            i++;//go through all i's that are taken
        }
        // Files missing in the middle get reused, so numbering may not follow save order.
        SaveLevel(LevelData, levelsFilepath + "level" + i + ".txt");

        return levelsFilepath + "level" + i + ".txt";
    }

    /// <summary>
    /// Returns false, with no data, for a file that does not exist.
    /// </summary>
    public static bool LoadLevel(string filepath, out string levelData)
    {
        levelData = null;
        if (!File.Exists(filepath))
            return false;
        //outputs levelData, which should be loaded into a level's CreateStatics() function
        StreamReader sr = new StreamReader(filepath);
        levelData = sr.ReadToEnd();
        sr.Close();
        return true;
    }

}
