using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: plays the host's part, loading the scene and handing it a user's taps read from
/// standard input, one line at a time.
/// </summary>
public static class Example
{
    #region Fields
    public const string DefaultServiceAddress = "http://127.0.0.1:5080/wtc/";
    public const string DefaultPrefsFile = "planner.prefs";
    public const int SettleFrames = 100;
    #endregion

    #region Methods
    /// <summary>
    /// PLANNER_PREFS names the file the builds are kept in, PLANNER_SERVICE the build service's
    /// address; Application.Quit or the end of input ends the program.
    /// </summary>
    public static void Main()
    {
        Start(Environment.GetEnvironmentVariable("PLANNER_PREFS") ?? DefaultPrefsFile,
              Environment.GetEnvironmentVariable("PLANNER_SERVICE") ?? DefaultServiceAddress);
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Execute(line);
        }
    }

    /// <summary>
    /// Loads the scene as the engine does when the app starts, keeping PlayerPrefs in prefsFile.
    /// </summary>
    public static void Start(string prefsFile, string serviceAddress)
    {
        Host.Reset();
        PlayerPrefs.Load(prefsFile);
        ExampleScene.Build(serviceAddress);
        Host.Load();
        Settle();
    }

    /// <summary>
    /// Handles one input line, then runs frames with game time standing still.
    /// </summary>
    public static void Execute(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        try
        {
            switch (words[0])
            {
                case "key":
                    Host.PressKey(Enum.Parse<KeyCode>(words[1]));
                    break;
                case "type":
                    if (!Host.Type(words.Length > 1 ? line.Substring(line.IndexOf("type") + 4).Trim() : null))
                    {
                        Console.WriteLine("No keyboard is open");
                    }
                    break;
                case "wait":
                    Host.Wait(double.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                case "show":
                    Show(words.Length > 1 ? new[] { Host.Find(words[1]) } : Host.Roots, 0);
                    break;
                default:
                    Tap(words);
                    break;
            }
        }
        catch (Exception exception)
        {
            Host.Log(exception.InnerException ?? exception);
        }
        Settle();
    }

    /// <summary>
    /// Calls a public method of a component on the named object, as the scene's buttons do.
    /// </summary>
    private static void Tap(string[] words)
    {
        var target = Host.Find(words[0]);
        var arguments = words.Skip(2).Select(word => (object)int.Parse(word)).ToArray();
        var types = arguments.Select(argument => argument.GetType()).ToArray();
        foreach (var behaviour in target == null ? new MonoBehaviour[0] : target.GetComponents<MonoBehaviour>())
        {
            var method = behaviour.GetType().GetMethod(words.Length > 1 ? words[1] : string.Empty, types);
            if (method != null)
            {
                method.Invoke(behaviour, arguments);
                return;
            }
        }
        Console.WriteLine("Nothing to tap: " + string.Join(" ", words));
    }

    private static void Settle()
    {
        for (int i = 0; i < SettleFrames; i++)
        {
            Host.Frame();
        }
    }

    /// <summary>
    /// Prints each object on screen (active and not scaled to zero, nor any parent) with its
    /// Text's text and its Image's colour, children indented under their parent.
    /// </summary>
    private static void Show(IEnumerable<GameObject> objects, int depth)
    {
        foreach (var shown in objects.Where(OnScreen))
        {
            var text = shown.GetComponent<Text>();
            var image = shown.GetComponent<Image>();
            Console.WriteLine(new string(' ', depth * 2) + shown.name
                              + (text == null ? string.Empty : " \"" + text.text.Trim().Replace("\n", " | ") + "\" " + text.color)
                              + (image == null ? string.Empty : " " + image.color));
            Show(Enumerable.Range(0, shown.transform.childCount).Select(i => shown.transform.GetChild(i).gameObject), depth + 1);
        }
    }

    private static bool OnScreen(GameObject gameObject)
    {
        return gameObject != null && gameObject.activeSelf && gameObject.transform.localScale != Vector3.zero
               && (gameObject.transform.parent == null || OnScreen(gameObject.transform.parent.gameObject));
    }
    #endregion
}
