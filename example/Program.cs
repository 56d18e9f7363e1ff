/*
 * The host: plays the engine's part for the game. It loads the Start scene, then reads one command
 * a line from standard input and runs frames (30 a second of game time); at the end of input it
 * quits. Commands are listed in the README.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    public static void Main()
    {
        Start();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Run(line, true);
        }
        Engine.Quit();
    }

    /// <summary>Registers the scenes and loads Start, as a launch does.</summary>
    public static void Start()
    {
        Scenes.Register();
        Engine.LoadSceneNow("Start");
        Engine.Step();
    }

    /// <summary>Runs one typed command; with realTime, waits pass at the game's pace.</summary>
    public static void Run(string line, bool realTime = false)
    {
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return;
        }
        // A path may hold spaces (e.g. "Scroll View"): it is the rest of the line.
        string arg = words.Length > 1 ? string.Join(" ", words.Skip(1)) : null;
        switch (words[0])
        {
            case "click": Engine.Click(Target(arg)); break;
            case "press": Engine.Press(Target(arg)); break;
            case "release": Engine.Release(Target(arg)); break;
            case "drag": Engine.Drag(Target(string.Join(" ", words[1..^2])), Number(words[^2]), Number(words[^1])); break;
            case "enter": Engine.Enter(Target(arg)); break;
            case "exit": Engine.Exit(Target(arg)); break;
            case "pinch": Fingers(Number(arg), 0); break;
            case "twist": Fingers(0, Number(arg)); break;
            case "key": Engine.Key(Enum.Parse<KeyCode>(arg)); break;
            case "wait": Wait(Number(arg), realTime); break;
            case "focus": Engine.Focus(arg == "on"); Engine.Step(); break;
            case "pause": Engine.Pause(arg == "on"); Engine.Step(); break;
            case "quit": Engine.Quit(); break;
            case "show": Console.Write(Show(arg)); break;
            default: Console.WriteLine("unknown command: " + words[0]); break;
        }
    }

    static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    static GameObject Target(string path)
    {
        var go = Engine.Find(path);
        if (go == null || !go.activeInHierarchy)
        {
            Console.WriteLine("not on screen: " + path);
        }
        return go != null && go.activeInHierarchy ? go : null;
    }

    static void Wait(float seconds, bool realTime)
    {
        for (float t = 0; t < seconds && !Engine.QuitRequested; t += 1f / 30f)
        {
            Engine.Step();
            if (realTime)
            {
                Thread.Sleep(33);
            }
        }
    }

    /// <summary>Two fingers move apart by pixels and turn by degrees over five frames, then lift.</summary>
    static void Fingers(float pixels, float degrees)
    {
        var center = new Vector2(Screen.width / 2f, Screen.height / 2f);
        for (int i = 0; i <= 5; i++)
        {
            float half = 100 + pixels / 2 * i / 5;
            float angle = degrees * i / 5 * Mathf.Deg2Rad;
            var offset = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * half;
            Input.SetTouches(center - offset, center + offset);
            Engine.Step();
        }
        Input.SetTouches();
        Engine.Step();
    }

    /// <summary>The object's subtree: active state, texts, sprites, colours and toggles.</summary>
    public static string Show(string path)
    {
        var go = Engine.Find(path);
        var text = new StringBuilder();
        if (go == null)
        {
            return "no object: " + path + "\n";
        }
        Show(go.transform, 0, text);
        return text.ToString();
    }

    static void Show(Transform t, int depth, StringBuilder text)
    {
        var go = t.gameObject;
        text.Append(new string(' ', depth * 2)).Append(go.name);
        if (!go.activeSelf)
        {
            text.Append(" [off]");
        }
        var p = t.localPosition;
        if (p != Vector3.zero)
        {
            text.Append(" pos=").Append(p);
        }
        if (t.localScale != Vector3.one)
        {
            text.Append(" scale=").Append(t.localScale);
        }
        if (t.localEulerAngles.z != 0)
        {
            text.Append(" rot=").Append(t.localEulerAngles.z.ToString("0.#", CultureInfo.InvariantCulture));
        }
        var label = go.GetComponent<Text>();
        if (label != null)
        {
            text.Append(" text=\"").Append(label.text).Append('"');
        }
        var image = go.GetComponent<Image>();
        if (image != null && image.sprite != null)
        {
            text.Append(" sprite=").Append(image.sprite.name);
        }
        var renderer = go.GetComponent<SpriteRenderer>();
        if (renderer != null)
        {
            text.Append(" sprite=").Append(renderer.sprite != null ? renderer.sprite.name : "none");
            text.Append(" color=").Append(renderer.color);
        }
        var toggle = go.GetComponent<Toggle>();
        if (toggle != null)
        {
            text.Append(toggle.isOn ? " [on]" : " [ ]");
        }
        text.Append('\n');
        foreach (Transform child in t)
        {
            Show(child, depth + 1, text);
        }
    }
}
