// Plays Unity's part: loads a scene, then runs the player loop on typed commands, one a line,
// 60 frames a second of game time, each frame paced to real time.
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    const float frame = 1f / 60f;
    public static bool paced = true;
    static readonly Stopwatch clock = Stopwatch.StartNew();
    static double due;

    public static void Main(string[] args)
    {
        // With no argument the main menu scene is loaded first.
        Load(args.Length > 0 ? args[0] : "MainMenu");
        string line;
        // The loop stops when the game has quit, when input ends (ReadLine gives null), or when
        // Run returns false.
        while (!Engine.quit && (line = Console.ReadLine()) != null && Run(line)) { }
    }

    public static void Load(string scene)
    {
        Scenes.Register();
        SceneManager.LoadSceneAsync(scene);
        Frames(frame);
    }

    static void Frames(float seconds)
    {
        // If the clock has already passed due, as after idling while a line was typed, due
        // restarts from now. Without this, the idle time would be made up by running frames
        // without sleeping.
        due = Math.Max(due, clock.Elapsed.TotalSeconds);
        // The requested seconds are rounded to whole frames, with at least one: "wait 0.5" runs 30
        // frames, and "wait 0.001" still runs 1.
        int count = Math.Max(1, (int)Math.Round(seconds / frame));
        for (int i = 0; i < count && !Engine.quit; i++)
        {
            Engine.Frame(frame);
            // With pacing off, frames run back to back and due is left untouched.
            if (!paced) continue;
            due += frame;
            double ahead = due - clock.Elapsed.TotalSeconds;
            // A frame that overran its slot gives a negative ahead and no sleep, so the following
            // frames run without pause until the schedule is met again.
            if (ahead > 0) Thread.Sleep(TimeSpan.FromSeconds(ahead));
        }
    }

    /// <summary>
    /// Looks up the first enabled component of type T whose object has the given name. A miss
    /// throws ArgumentException, which Run reports as a bad command.
    /// </summary>
    static T Named<T>(string name) where T : Behaviour =>
        Object.FindObjectsOfType<T>().FirstOrDefault(c => c.name == name && c.enabled) ?? throw new ArgumentException("no active " + name);

    /// <summary>
    /// Key names are matched ignoring case, so "space" works. An unknown name throws
    /// ArgumentException, which Run also catches.
    /// </summary>
    static KeyCode Key(string name) => Enum.Parse<KeyCode>(name, true);

    // Runs one command; false once the game should end.
    public static bool Run(string line)
    {
        // At most three words are kept, so the third keeps its inner spaces: "type LoginName my
        // name" sets the text "my name". A blank line gives no words, FirstOrDefault yields null,
        // and nothing happens.
        var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        // Invariant culture makes "0.5" parse the same whatever the machine's locale is.
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        try
        {
            switch (words.FirstOrDefault())
            {
                case null:
                    break;
                case "wait":
                    Frames(Number(1));
                    break;
                case "hold":
                    var keys = words[1].Split(',').Select(Key).ToArray();
                    Engine.keys.UnionWith(keys);
                    Frames(Number(2));
                    // ExceptWith removes every listed key, including one that was already held
                    // before this command.
                    Engine.keys.ExceptWith(keys);
                    break;
                case "press":
                    // The key is down for one frame and up for the next, so the scripts see both
                    // the press and the release.
                    Engine.keys.Add(Key(words[1]));
                    Frames(frame);
                    Engine.keys.Remove(Key(words[1]));
                    Frames(frame);
                    break;
                case "look":
                    Engine.mouseDelta = new Vector2(Number(1), Number(2));
                    Frames(frame);
                    break;
                case "type":
                    var field = Named<TMP_InputField>(words[1]);
                    field.text = words.Length > 2 ? words[2] : "";
                    // Setting text alone does not raise onEndEdit, so it is invoked here as if the
                    // user had confirmed the field.
                    field.onEndEdit.Invoke(field.text);
                    break;
                case "choose":
                    // The number is truncated to an int, so "choose X 1.9" picks option 1.
                    Named<TMP_Dropdown>(words[1]).value = (int)Number(2);
                    break;
                case "slide":
                    Named<Slider>(words[1]).value = Number(2);
                    break;
                case "click":
                    Frames(frame);
                    Named<Button>(words[1]).onClick.Invoke();
                    break;
                case "show":
                    Show();
                    break;
                case "quit":
                    return false;
                default:
                    Console.WriteLine("unknown command: " + words[0]);
                    break;
            }
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
        {
            Console.WriteLine("bad command: " + e.Message);
        }
        // Engine.quit may have been set by a command, such as a quit button, and that ends the
        // loop in Main.
        return !Engine.quit;
    }

    static void Show()
    {
        foreach (var text in Object.FindObjectsOfType<TMP_Text>().Where(t => t.enabled)) Console.WriteLine($"{text.name}: {text.text}");
        foreach (var field in Object.FindObjectsOfType<TMP_InputField>().Where(f => f.enabled)) Console.WriteLine($"{field.name}: {field.text}");
        foreach (var r in Object.FindObjectsOfType<Renderer>()) Console.WriteLine($"{r.name} {r.transform.position} {r.material.color}");
        var player = GameObject.FindGameObjectWithTag("Player");
        if (player) Console.WriteLine($"player {player.transform.position}");
        if (Camera.main)
        {
            var facing = Camera.main.transform.forward;
            // Yaw is atan2(x, z), so facing +z reads 0 and facing +x reads 90. The y value is
            // clamped before Asin so that float rounding just past ±1 cannot give NaN.
            Console.WriteLine($"facing yaw {Math.Atan2(facing.x, facing.z) * 180 / Math.PI:F1} pitch {Math.Asin(Math.Clamp(facing.y, -1, 1)) * 180 / Math.PI:F1}");
        }
    }
}
