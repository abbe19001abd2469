// The start: plays the Unity player's part and no more. It registers the scenes, loads "mainMenu",
// and turns each line read from standard input into a frame of the player's clicks, keys and
// mouse, printing each UI Text whose text changed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Player
{
    static readonly Dictionary<Text, string> shown = new Dictionary<Text, string>();

    public static void Main(string[] args)
    {
        Boot(args.Length > 0 ? args[0]
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "wifi-coverage"));
        PrintChangedTexts();
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            Do(line);
            PrintChangedTexts();
        }
    }

    // The game's save folder, then the first scene and its first frame.
    public static void Boot(string dataPath)
    {
        Application.persistentDataPath = dataPath;
        shown.Clear();
        Scenes.Register();
        UnityEngine.SceneManagement.SceneManager.LoadScene("mainMenu");
        Engine.Frame();
        Engine.Frame();
    }

    // One input line: see README.md.
    public static void Do(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            Apply(w);
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
        {
            Console.WriteLine("unknown input: " + line);
        }
    }

    static void Apply(string[] w)
    {
        switch (w[0])
        {
            case "click":
                Engine.Frame(() => Click(w[1], w[2], w.Length > 3 ? w[3] : null));
                break;
            case "key":
                Input.keysDown.Add(Enum.Parse<KeyCode>(w[1]));
                Engine.Frame();
                break;
            case "mouse":
            case "up":
                (w[0] == "up" ? Input.mouseUp : Input.mouseHeld)[int.Parse(w[1])] = true;
                Input.mousePosition = Point(w[2], w[3]);
                if (w.Length > 4)
                    Input.keysHeld.Add(Enum.Parse<KeyCode>(w[4]));
                Engine.Frame();
                break;
            case "drag":
                Input.mousePosition = Point(w[2], w[3]);
                Engine.Frame(() => Handlers<IPointerDownHandler>(w[1]).ForEach(h => h.OnPointerDown(new PointerEventData())));
                Engine.Frame(() => Handlers<IPointerUpHandler>(w[1]).ForEach(h => h.OnPointerUp(new PointerEventData())));
                break;
            case "wait":
                for (int i = (int)Math.Round(float.Parse(w[1], CultureInfo.InvariantCulture) / Time.deltaTime); i > 0; i--)
                    Engine.Frame();
                break;
            default:
                throw new FormatException();
        }
    }

    // A button's OnClick: the named public method of a component on the named object.
    static void Click(string objectName, string method, string arg)
    {
        GameObject target = GameObject.Find(objectName);
        foreach (var component in target.GetComponents<MonoBehaviour>())
        {
            MethodInfo info = component.GetType().GetMethods()
                .FirstOrDefault(m => m.Name == method && m.GetParameters().Length == (arg == null ? 0 : 1));
            if (info != null)
            {
                object[] args = arg == null ? new object[0]
                    : new[] { Convert.ChangeType(arg, info.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
                info.Invoke(component, args);
                return;
            }
        }
        Console.WriteLine("no button " + objectName + " " + method);
    }

    static List<T> Handlers<T>(string objectName) => GameObject.Find(objectName).GetComponents<T>().ToList();

    static Vector3 Point(string x, string y)
    {
        return new Vector3(float.Parse(x, CultureInfo.InvariantCulture), float.Parse(y, CultureInfo.InvariantCulture));
    }

    // Each UI Text of the scene whose text changed since the last call, as "name: text".
    public static List<string> ChangedTexts()
    {
        var changed = new List<string>();
        foreach (var text in Engine.objects.SelectMany(o => o.GetComponents<Text>()))
        {
            shown.TryGetValue(text, out string before);
            if (text.text != before)
                changed.Add(text.gameObject.name + ": " + text.text);
            shown[text] = text.text;
        }
        return changed;
    }

    static void PrintChangedTexts() => ChangedTexts().ForEach(Console.WriteLine);
}
