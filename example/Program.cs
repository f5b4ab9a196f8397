// The host's part: starts the game on the engine stand-in and plays Unity's part for a player who types
// commands (see README.md). The first argument, if given, is the data folder.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the game from text commands: Start sets everything up once, then each Run applies one
/// command line and advances the engine by some frames. All state lives in Engine's static fields,
/// so Start must come before any Run.
/// </summary>
public static class Game
{
    /// <summary>
    /// Resets the engine, sets the data folder and loads the menu.
    /// </summary>
    public static void Start(string dataFolder)
    {
        // Passing the assembly that holds gameManager makes Reset record that assembly's static
        // fields on the first call and restore them on later calls, so a second Start begins the
        // game afresh.
        Engine.Reset(typeof(gameManager).Assembly);
        Scenes.Register();
        Engine.SetDataFolder(dataFolder);
        UnityEngine.SceneManagement.SceneManager.LoadScene("menu");
        // LoadScene only marks the scene as pending, so the first frame builds it at its end, with
        // Awake and then Start, and the second frame gives its behaviours their first Update.
        Engine.Frame();
        Engine.Frame();
    }

    /// <summary>
    /// Runs one command and then one frame; false once the game has quit.
    /// </summary>
    public static bool Run(string line)
    {
        // Runs of spaces are dropped, so "  tap  " gives just "tap", and an empty line gives no
        // words and runs no frame.
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        int frames = 1;
        try
        {
            // A parse error leaves frames at 1, so a bad command still runs one frame; exceptions
            // from the game's own code are caught inside Engine.Call and never reach this catch.
            frames = Command(words);
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException || e is InvalidCastException)
        {
            Console.WriteLine("bad command: " + line);
        }

        // Stops early once the game calls Application.Quit during one of these frames.
        for (int i = 0; i < frames && !Engine.QuitRequested; i++)
        {
            Engine.Frame();
        }
        return !Engine.QuitRequested;
    }

    /// <summary>
    /// Does what the command says; returns how many frames run after it.
    /// </summary>
    static int Command(string[] words)
    {
        int frames = 1;
        if (words.Length == 0)
        {
            return 0;
        }
        else if (words[0] == "tap")
        {
            // Press marks the key as down for the next frame only, because Frame clears the set of
            // pressed keys at its end.
            Engine.Press(KeyCode.Mouse0);
        }
        else if (words[0] == "key" && words.Length == 2)
        {
            // Case is ignored, and Enum.Parse also takes a number, so "key escape" and "key 27"
            // press the same key; an unknown name throws ArgumentException and is reported as a
            // bad command.
            Engine.Press((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
        }
        else if (words[0] == "wait" && words.Length == 2)
        {
            // Seconds become whole 1/60 s frames, with at least one: "wait 0.5" runs 30 frames,
            // and "wait 0.001" rounds to 0 and still runs 1.
            frames = Math.Max(1, (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / Engine.FrameTime));
        }
        else if (words[0] == "seed" && words.Length == 2)
        {
            UnityEngine.Random.InitState(int.Parse(words[1], CultureInfo.InvariantCulture));
        }
        else if (words[0] == "show")
        {
            Console.Write(Show());
        }
        else if (words.Length >= 2)
        {
            // Any other line of two or more words names an object, a method and its arguments:
            // "Panel Open 3" calls a public Open method that takes one parameter on the active
            // object Panel.
            Call(words);
        }
        else
        {
            // A lone unknown word is reported as a bad command, and one frame still runs.
            throw new ArgumentException(words[0]);
        }
        return frames;
    }

    /// <summary>
    /// What a UI button does: calls a public method on the active object.
    /// </summary>
    static void Call(string[] words)
    {
        GameObject target = GameObject.Find(words[0]);
        if (target == null)
        {
            Console.WriteLine("no active object " + words[0]);
            return;
        }
        foreach (Component c in target.GetComponents<Component>())
        {
            // Takes the first public instance method with this name and exactly as many parameters
            // as there are words left, searching components in GetComponents order; overloads with
            // other parameter counts are never tried.
            MethodInfo m = Array.Find(c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public), x => x.Name == words[1] && x.GetParameters().Length == words.Length - 2);
            if (m == null)
            {
                continue;
            }
            ParameterInfo[] ps = m.GetParameters();
            var args = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
            {
                Type t = ps[i].ParameterType;
                // Enum parameters are parsed by name, ignoring case; other parameters use
                // invariant-culture conversion, so "0.5" becomes 0.5f whatever the machine's
                // locale.
                args[i] = t.IsEnum ? Enum.Parse(t, words[i + 2], true) : Convert.ChangeType(words[i + 2], t, CultureInfo.InvariantCulture);
            }
            // Invoking through Engine.Call logs what the method throws into Engine.Errors,
            // unwrapped from TargetInvocationException, instead of letting it reach Run.
            Engine.Call(() => m.Invoke(c, args));
            return;
        }
        Console.WriteLine("no method " + words[1] + " on " + words[0]);
    }

    /// <summary>
    /// The scene's name, the camera's colour and every active object that shows something.
    /// </summary>
    public static string Show()
    {
        var s = new StringBuilder();
        s.AppendLine("scene " + Engine.SceneName + ", camera " + (UnityEngine.Camera.main == null ? "none" : UnityEngine.Camera.main.backgroundColor.ToString()));
        foreach (GameObject go in Engine.ActiveObjects())
        {
            foreach (Component c in go.GetComponents<Component>())
            {
                string what = null;
                // Only these five component kinds are printed, one line for each matching
                // component, so an object can give several lines; a fill below 1 shows with two
                // decimals, 0.5 as "filled 0.50".
                if (c is Text text) what = "\"" + text.text + "\"";
                else if (c is Image image) what = (image.sprite == null ? "image" : "sprite " + image.sprite.name) + (image.fillAmount < 1 ? string.Format(CultureInfo.InvariantCulture, " filled {0:0.00}", image.fillAmount) : string.Empty) + " " + image.color;
                else if (c is RawImage raw) what = (raw.texture == null ? "image" : "texture " + raw.texture.name) + " " + raw.color;
                else if (c is SpriteRenderer sprite) what = "sprite " + (sprite.sprite == null ? "none" : sprite.sprite.name) + " " + sprite.color + " at " + (Vector2)go.transform.position;
                else if (c is ParticleSystem) what = "particles at " + (Vector2)go.transform.position;
                if (what != null)
                {
                    s.AppendLine(Path(go.transform) + ": " + what);
                }
            }
        }
        return s.ToString();
    }

    static string Path(Transform t)
    {
        // Builds the path from the root down, for example "Canvas/Panel/Score".
        return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
    }
}

static class Program
{
    static void Main(string[] args)
    {
        // Without an argument, the data folder is "scheibe" under the user's local application
        // data folder.
        Game.Start(args.Length > 0 ? args[0] : System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "scheibe"));
        string line;
        // The loop ends at the end of input, when ReadLine returns null, or once Run reports that
        // the game has quit.
        while ((line = Console.ReadLine()) != null && Game.Run(line))
        {
        }
    }
}
