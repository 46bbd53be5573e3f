using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

// The device's stand-in: one typed command at a time, run through the frame loop, with what a user
// would see written to a TextWriter.
//   tap NAME            a tap on the active object of that name or path that is on top (the newest),
//                       else on the IMGUI button with that text
//   type NAME TEXT      TEXT typed into that object's text field, then submitted ("NAME" may be quoted)
//   key KEYCODE         one key press (e.g. key Escape: the hardware back button)
//   swipe left|right|up|down
//   wait SECONDS        the frame loop runs on
//   show                the labels on screen: each active label's path and text, then IMGUI texts
//   quit
public class Commands
{
    // Swipe: 300 pixels in 0.2 s, well past the recogniser's 50 pixels at 150 pixels a second.
    private const float SwipeDistance = 300f;
    private const int SwipeMoveFrames = 5;

    private readonly TextWriter output;
    private readonly HashSet<string> reportedThisCommand = new HashSet<string>();
    private bool quit;

    public Commands(TextWriter output)
    {
        this.output = output;
        SettleSeconds = 1f;
    }

    // Frames run after each tap, type, key and swipe, so that tweens and coroutines finish.
    public float SettleSeconds { get; set; }

    // Write each command line before its output (for piped input).
    public bool Echo { get; set; }

    // Every exception that a script threw while the commands ran.
    public List<Exception> Errors { get; } = new List<Exception>();

    public bool Finished
    {
        get { return quit || Host.QuitRequested; }
    }

    // Loads the first scene and lets it settle.
    public void Start()
    {
        reportedThisCommand.Clear();
        Scenes.LoadFirstScene();
        ReportExceptions();
        Run(SettleSeconds);
    }

    // Runs one command line; false once the program should end.
    public bool Execute(string line)
    {
        line = (line ?? "").Trim();
        if (line.Length == 0 || line.StartsWith("#"))
        {
            return !Finished;
        }
        if (Echo)
        {
            output.WriteLine("> " + line);
        }
        reportedThisCommand.Clear();

        string verb;
        string rest = Split(line, out verb);
        switch (verb.ToLowerInvariant())
        {
            case "tap":
                Tap(rest);
                break;
            case "type":
                TypeText(rest);
                break;
            case "key":
                Key(rest);
                break;
            case "swipe":
                Swipe(rest);
                break;
            case "wait":
                Wait(rest);
                break;
            case "show":
                Show();
                break;
            case "quit":
                quit = true;
                break;
            default:
                output.WriteLine("unknown command '" + verb + "' (tap, type, key, swipe, wait, show, quit)");
                break;
        }
        return !Finished;
    }

    // The lines of "show".
    public List<string> ScreenLines()
    {
        List<string> lines = new List<string>();
        lines.Add("scene: " + Application.loadedLevelName);
        foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>())
        {
            if (label.enabled && label.gameObject.activeInHierarchy && !string.IsNullOrEmpty(label.text))
            {
                lines.Add(PathOf(label.transform) + ": " + label.text.Replace("\n", "\\n"));
            }
        }
        foreach (string text in GUI.ShownLabels)
        {
            if (!string.IsNullOrEmpty(text))
            {
                lines.Add("gui: " + text.Replace("\n", "\\n"));
            }
        }
        return lines;
    }

    // The object that a finger reaches by that name or path ("a/b" is a b under an a, "/a/b" starts at a
    // root): of the active ones, the newest, as overlays and new menus come after what they cover.
    public static GameObject Find(string nameOrPath)
    {
        if (string.IsNullOrEmpty(nameOrPath))
        {
            return null;
        }
        bool fromRoot = nameOrPath.StartsWith("/");
        string[] parts = nameOrPath.Trim('/').Split('/');
        GameObject found = null;
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            if (Matches(t, parts, fromRoot))
            {
                found = t.gameObject;
            }
        }
        return found;
    }

    private static bool Matches(Transform t, string[] parts, bool fromRoot)
    {
        for (int i = parts.Length - 1; i >= 0; i--)
        {
            if (t == null || t.name != parts[i])
            {
                return false;
            }
            t = t.parent;
        }
        return !fromRoot || t == null;
    }

    public static string PathOf(Transform t)
    {
        StringBuilder path = new StringBuilder(t.name);
        for (Transform p = t.parent; p != null; p = p.parent)
        {
            path.Insert(0, p.name + "/");
        }
        return path.ToString();
    }

    private void Tap(string name)
    {
        name = Unquote(name);
        GameObject go = Find(name);
        if (go != null)
        {
            if (!UICamera.Tap(go))
            {
                output.WriteLine("tap: " + name + " cannot be touched (its button is off)");
            }
        }
        else if (GUI.ShownLabels.Contains(name))
        {
            GUI.SimulateClick(name);
        }
        else
        {
            output.WriteLine("tap: nothing named " + name);
        }
        ReportExceptions();
        Run(SettleSeconds);
    }

    private void TypeText(string rest)
    {
        string name;
        string text = SplitName(rest, out name);
        GameObject go = Find(name);
        UIInput input = null;
        if (go != null)
        {
            input = go.GetComponent<UIInput>();
            if (input == null)
            {
                input = go.GetComponentInChildren<UIInput>();
            }
        }
        if (input == null)
        {
            output.WriteLine("type: no text field named " + name);
            return;
        }
        input.value = text;
        input.Submit();
        ReportExceptions();
        Run(SettleSeconds);
    }

    private void Key(string rest)
    {
        KeyCode key;
        if (!Enum.TryParse(rest.Trim(), true, out key))
        {
            output.WriteLine("key: no key named " + rest.Trim());
            return;
        }
        Input.SimulateKeyDown(key);
        Run(SettleSeconds);
    }

    private void Swipe(string rest)
    {
        Vector2 move;
        switch (rest.Trim().ToLowerInvariant())
        {
            case "left":
                move = new Vector2(-SwipeDistance, 0f);
                break;
            case "right":
                move = new Vector2(SwipeDistance, 0f);
                break;
            case "up":
                move = new Vector2(0f, SwipeDistance);
                break;
            case "down":
                move = new Vector2(0f, -SwipeDistance);
                break;
            default:
                output.WriteLine("swipe: left, right, up or down");
                return;
        }

        // One finger from the middle of the screen: down, moving, lifted.
        Vector2 start = new Vector2(Screen.width / 2f, Screen.height / 2f);
        Vector2 step = move / SwipeMoveFrames;
        Input.SimulateTouches(new Touch(0, start, Vector2.zero, TouchPhase.Began));
        Frame();
        for (int i = 1; i <= SwipeMoveFrames; i++)
        {
            Input.SimulateTouches(new Touch(0, start + step * i, step, TouchPhase.Moved));
            Frame();
        }
        Input.SimulateTouches(new Touch(0, start + move, Vector2.zero, TouchPhase.Ended));
        Frame();
        Run(SettleSeconds);
    }

    private void Wait(string rest)
    {
        float seconds;
        if (!float.TryParse(rest.Trim(), System.Globalization.NumberStyles.Float,
            System.Globalization.CultureInfo.InvariantCulture, out seconds) || seconds < 0f)
        {
            output.WriteLine("wait: a number of seconds");
            return;
        }
        Run(seconds);
    }

    private void Show()
    {
        foreach (string line in ScreenLines())
        {
            output.WriteLine(line);
        }
    }

    // Frames for that long (as Host.Run), reporting exceptions as they appear; stops when the program quits.
    private void Run(float seconds)
    {
        double elapsed = 0;
        while (elapsed + 1e-6 < seconds && !Host.QuitRequested)
        {
            Frame();
            elapsed += Host.FrameStep;
        }
    }

    private void Frame()
    {
        if (Host.QuitRequested)
        {
            return;
        }
        Host.Frame();
        ReportExceptions();
    }

    // Each distinct exception once per command (a script that throws in every Update would flood).
    private void ReportExceptions()
    {
        foreach (Exception e in Host.Exceptions)
        {
            Errors.Add(e);
            string stack = e.StackTrace ?? "";
            int end = stack.IndexOf('\n');
            string where = (end >= 0 ? stack.Substring(0, end) : stack).Trim();
            string text = "error: " + e.GetType().Name + ": " + e.Message + (where.Length > 0 ? " (" + where + ")" : "");
            if (reportedThisCommand.Add(text))
            {
                output.WriteLine(text);
            }
        }
        Host.Exceptions.Clear();
    }

    private static string Split(string line, out string first)
    {
        int space = IndexOfSpace(line);
        if (space < 0)
        {
            first = line;
            return "";
        }
        first = line.Substring(0, space);
        return line.Substring(space + 1).Trim();
    }

    // NAME, or "NAME WITH SPACES", then the rest.
    private static string SplitName(string rest, out string name)
    {
        rest = rest.Trim();
        if (rest.StartsWith("\""))
        {
            int close = rest.IndexOf('"', 1);
            if (close > 0)
            {
                name = rest.Substring(1, close - 1);
                return rest.Substring(close + 1).TrimStart();
            }
        }
        int space = IndexOfSpace(rest);
        if (space < 0)
        {
            name = rest;
            return "";
        }
        name = rest.Substring(0, space);
        return rest.Substring(space + 1).TrimStart();
    }

    private static string Unquote(string text)
    {
        text = text.Trim();
        if (text.Length >= 2 && text.StartsWith("\"") && text.EndsWith("\""))
        {
            return text.Substring(1, text.Length - 2);
        }
        return text;
    }

    private static int IndexOfSpace(string text)
    {
        for (int i = 0; i < text.Length; i++)
        {
            if (char.IsWhiteSpace(text[i]))
            {
                return i;
            }
        }
        return -1;
    }
}
