using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

// The device's stand-in: one typed command at a time, run through the frame loop, with what a user
// would see written to a TextWriter.
//   tap NAME            a tap on the active object of that name or path that is on top (the newest),
//                       else on the IMGUI button with that text
//   type NAME TEXT      TEXT typed into that object's text field, then submitted ("NAME" may be quoted);
//                       type #K TEXT types into the K-th IMGUI text field
//   key KEYCODE         one key press (e.g. key Escape: the hardware back button)
//   touch NAME | X Y [X Y ...]
//                       one finger down and up on the object, or at that screen point (pixels from the
//                       bottom left); at several points, quick taps one after another
//   drag NAME DX DY     one finger down on the object, moved DX, DY pixels over a second, lifted
//   hold NAME SECONDS   one finger pressed on the object and held
//   fingers SECONDS [rotate DEGREES] [scale FACTOR] [flicker] X,Y X,Y ...
//                       fingers laid down together at those points, held (turned evenly about their
//                       centre, counterclockwise, and spread from it to FACTOR times), lifted together;
//                       with flicker the last one is lifted and laid again in turns, a tenth of a
//                       second each, as a foot that the screen keeps losing
//   swipe left|right|up|down [on NAME]
//   tilt X Y SECONDS    the tablet turned at X and Y radians a second about its x and y axes, as the
//                       gyroscope reports it, for that long; then still again
//   wait SECONDS        the frame loop runs on
//   show                the screen: each active label's path and text, each visible sprite and texture,
//                       IMGUI texts
//   quit                as Application.Quit
// A NAME may end in #K: the K-th active object of that name or path, in the order they were made (as
// show lists them), or the K-th IMGUI button with that text. A finger on a named object lands on its
// screen point, and the object also gets what NGUI's camera sends: the press, each move as a drag, the
// release, and a click when the finger did not move.
public class Commands
{
    // Swipe: 300 pixels in 0.2 s, well past the recogniser's 50 pixels at 150 pixels a second.
    private const float SwipeDistance = 300f;
    private const int SwipeMoveFrames = 5;

    // A drag moves at an even pace over this long.
    private const float DragSeconds = 1f;

    private readonly TextWriter output;
    private readonly HashSet<string> reportedThisCommand = new HashSet<string>();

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
        get { return Host.QuitRequested; }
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
            case "touch":
                TouchOnce(rest);
                break;
            case "drag":
                Drag(rest);
                break;
            case "hold":
                Hold(rest);
                break;
            case "fingers":
                Fingers(rest);
                break;
            case "swipe":
                Swipe(rest);
                break;
            case "tilt":
                Tilt(rest);
                break;
            case "wait":
                Wait(rest);
                break;
            case "show":
                Show();
                break;
            case "quit":
                Quit();
                break;
            default:
                output.WriteLine("unknown command '" + verb + "' (tap, type, key, touch, drag, hold, fingers, swipe, tilt, wait, show, quit)");
                break;
        }
        return !Finished;
    }

    // As Application.Quit: the scripts get OnApplicationQuit and PlayerPrefs are saved.
    public void Quit()
    {
        Application.Quit();
        ReportExceptions();
    }

    // The lines of "show".
    public List<string> ScreenLines()
    {
        List<string> lines = new List<string>();
        lines.Add("scene: " + Application.loadedLevelName);
        foreach (UIWidget widget in UnityEngine.Object.FindObjectsOfType<UIWidget>())
        {
            string seen = Seen(widget);
            if (seen != null)
            {
                lines.Add(PathOf(widget.transform) + ": " + seen);
            }
        }
        foreach (string text in GUI.ShownLabels)
        {
            if (!string.IsNullOrEmpty(text))
            {
                lines.Add("gui: " + text.Replace("\n", "\\n"));
            }
        }
        for (int i = 0; i < GUI.ShownFields.Count; i++)
        {
            lines.Add("gui field #" + (i + 1) + ": " + GUI.ShownFields[i].Replace("\n", "\\n"));
        }
        return lines;
    }

    // What a user sees of a widget: a label's text, or a sprite's or a texture's name (with its turn when
    // it is turned, and how much of it shows when it is dimmed); null for one faded out, an empty label or
    // a blank sprite or texture.
    private static string Seen(UIWidget widget)
    {
        if (!widget.enabled || !widget.gameObject.activeInHierarchy || widget.finalAlpha <= 0f)
        {
            return null;
        }
        UILabel label = widget as UILabel;
        if (label != null)
        {
            return string.IsNullOrEmpty(label.text) ? null : label.text.Replace("\n", "\\n");
        }
        UISprite sprite = widget as UISprite;
        UITexture texture = widget as UITexture;
        string art = sprite != null ? sprite.spriteName : texture != null && texture.mainTexture != null ? texture.mainTexture.name : null;
        if (string.IsNullOrEmpty(art))
        {
            return null;
        }
        int turn = Mathf.RoundToInt(widget.transform.rotation.eulerAngles.z) % 360;
        int shown = Mathf.RoundToInt(widget.finalAlpha * 100f);
        return "[" + (sprite != null ? "sprite " : "texture ") + art + (turn != 0 ? " " + turn + "\u00b0" : "") + (shown < 100 ? " " + shown + "%" : "") + "]";
    }

    // The object that a finger reaches by that name or path ("a/b" is a b under an a, "/a/b" starts at a
    // root): of the active ones, the newest, as overlays and new menus come after what they cover; with
    // "#K" at the end, the K-th of them in the order they were made.
    public static GameObject Find(string nameOrPath)
    {
        if (string.IsNullOrEmpty(nameOrPath))
        {
            return null;
        }
        int index;
        nameOrPath = SplitIndex(nameOrPath, out index);
        bool fromRoot = nameOrPath.StartsWith("/");
        string[] parts = nameOrPath.Trim('/').Split('/');
        GameObject found = null;
        int count = 0;
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            if (Matches(t, parts, fromRoot))
            {
                found = t.gameObject;
                if (++count == index)
                {
                    return found;
                }
            }
        }
        return index > 0 ? null : found;
    }

    // "NAME#K": NAME, and K (from 1); K is 0 when the name has no "#K".
    private static string SplitIndex(string name, out int index)
    {
        int hash = name.LastIndexOf('#');
        if (hash >= 0 && int.TryParse(name.Substring(hash + 1), NumberStyles.None, CultureInfo.InvariantCulture, out index) && index > 0)
        {
            return name.Substring(0, hash);
        }
        index = 0;
        return name;
    }

    // Where a finger touches the object: the centre of its collider (else its position) on the screen of
    // the camera that shows it: one in its own hierarchy that sees its layer (NGUI's camera under the UI
    // Root), else the main camera. False when no camera shows it.
    public static bool ScreenPoint(GameObject go, out Vector2 point)
    {
        point = Vector2.zero;
        Camera camera = Camera.main;
        foreach (Camera c in go.transform.root.GetComponentsInChildren<Camera>())
        {
            if (c.enabled && (c.cullingMask & (1 << go.layer)) != 0)
            {
                camera = c;
                break;
            }
        }
        if (camera == null)
        {
            return false;
        }
        Vector3 world = go.transform.position;
        foreach (Collider c in go.GetComponents<Collider>())
        {
            if (c.enabled)
            {
                world = c.bounds.center;
                break;
            }
        }
        point = camera.WorldToScreenPoint(world);
        return true;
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
        else if (!ClickGUI(name))
        {
            output.WriteLine("tap: nothing named " + name);
        }
        ReportExceptions();
        Run(SettleSeconds);
    }

    // Clicks the IMGUI button with that text ("TEXT#K": the K-th of them); false if none shows.
    private static bool ClickGUI(string name)
    {
        int index;
        string text = SplitIndex(name, out index);
        index = Math.Max(index, 1);
        if (GUI.ShownLabels.FindAll(shown => shown == text).Count < index)
        {
            return false;
        }
        GUI.SimulateClick(text, index);
        return true;
    }

    private void TypeText(string rest)
    {
        string name;
        string text = SplitName(rest, out name);
        int field;
        if (SplitIndex(name, out field).Length == 0 && field > 0)
        {
            TypeGUI(field, text);
            return;
        }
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

    // TEXT typed into the K-th IMGUI text field.
    private void TypeGUI(int field, string text)
    {
        if (field > GUI.ShownFields.Count)
        {
            output.WriteLine("type: no text field #" + field);
            return;
        }
        GUI.SimulateType(field, text);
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

    private void TouchOnce(string rest)
    {
        string[] words = Words(rest);
        List<Vector2> points = new List<Vector2>();
        float x = 0f;
        float y = 0f;
        for (int i = 0; i + 1 < words.Length && TryNumber(words[i], out x) && TryNumber(words[i + 1], out y); i += 2)
        {
            points.Add(new Vector2(x, y));
        }
        GameObject go;
        Vector2 point;
        if (points.Count > 0 && points.Count * 2 == words.Length)
        {
            // Quick taps one after another, each down in one frame and up in the next.
            foreach (Vector2 at in points)
            {
                Press(1, k => new Vector2[] { at }, null);
            }
            Run(SettleSeconds);
        }
        else if (Target("touch", Unquote(rest), out go, out point))
        {
            OneFinger(point, Vector2.zero, 0, 1, go);
        }
    }

    private void Drag(string rest)
    {
        string name;
        string[] words = Words(SplitName(rest, out name));
        float dx = 0f;
        float dy = 0f;
        GameObject go;
        Vector2 point;
        if (words.Length != 2 || !TryNumber(words[0], out dx) || !TryNumber(words[1], out dy))
        {
            output.WriteLine("drag: NAME DX DY (pixels)");
        }
        else if (Target("drag", name, out go, out point))
        {
            int frames = Frames(DragSeconds);
            OneFinger(point, new Vector2(dx, dy), frames, frames + 1, go);
        }
    }

    private void Hold(string rest)
    {
        string name;
        string[] words = Words(SplitName(rest, out name));
        float seconds = 0f;
        GameObject go;
        Vector2 point;
        if (words.Length != 1 || !TryNumber(words[0], out seconds) || seconds < 0f)
        {
            output.WriteLine("hold: NAME SECONDS");
        }
        else if (Target("hold", name, out go, out point))
        {
            OneFinger(point, Vector2.zero, 0, Frames(seconds), go);
        }
    }

    private void Fingers(string rest)
    {
        string[] words = Words(rest);
        float seconds = 0f;
        float degrees = 0f;
        float scale = 1f;
        bool flicker = false;
        int first = 1;
        bool ok = words.Length > 1 && TryNumber(words[0], out seconds) && seconds >= 0f;
        while (ok && first + 1 < words.Length && (words[first] == "rotate" || words[first] == "scale" || words[first] == "flicker"))
        {
            if (words[first] == "flicker")
            {
                flicker = true;
                first++;
                continue;
            }
            if (words[first] == "rotate")
            {
                ok = TryNumber(words[first + 1], out degrees);
            }
            else
            {
                ok = TryNumber(words[first + 1], out scale);
            }
            first += 2;
        }
        List<Vector2> points = new List<Vector2>();
        Vector2 centre = Vector2.zero;
        for (int i = first; ok && i < words.Length; i++)
        {
            string[] xy = words[i].Split(',');
            float x = 0f;
            float y = 0f;
            ok = xy.Length == 2 && TryNumber(xy[0], out x) && TryNumber(xy[1], out y);
            points.Add(new Vector2(x, y));
            centre += new Vector2(x, y) / (words.Length - first);
        }
        if (!ok || points.Count == 0)
        {
            output.WriteLine("fingers: SECONDS [rotate DEGREES] [scale FACTOR] [flicker] X,Y X,Y ...");
            return;
        }
        int flickerFrames = Frames(0.1f);
        Func<int, int, bool> up = null;
        if (flicker)
        {
            up = (k, i) => i == points.Count - 1 && k / flickerFrames % 2 == 1;
        }

        int frames = Frames(seconds);
        Press(frames, k =>
        {
            float along = Along(k, frames - 1);
            Quaternion turn = Quaternion.Euler(0f, 0f, degrees * along);
            Vector2[] at = new Vector2[points.Count];
            for (int i = 0; i < at.Length; i++)
            {
                at[i] = centre + (Vector2)(turn * (Vector3)((points[i] - centre) * (1f + (scale - 1f) * along)));
            }
            return at;
        }, null, up);
        Run(SettleSeconds);
    }

    private void Swipe(string rest)
    {
        string direction;
        string on = Split(rest, out direction);
        Vector2 move;
        switch (direction.ToLowerInvariant())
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
                output.WriteLine("swipe: left, right, up or down [on NAME]");
                return;
        }

        // One finger from the middle of the screen, or from the object: down, moving, lifted.
        Vector2 start = new Vector2(Screen.width / 2f, Screen.height / 2f);
        GameObject go = null;
        string word;
        string name = Split(on, out word);
        if (on.Length > 0 && (word != "on" || name.Length == 0))
        {
            output.WriteLine("swipe: left, right, up or down [on NAME]");
            return;
        }
        if (on.Length > 0 && !Target("swipe", Unquote(name), out go, out start))
        {
            return;
        }
        OneFinger(start, move, SwipeMoveFrames, SwipeMoveFrames + 1, go);
    }

    // The gyroscope's rate for that long, then none.
    private void Tilt(string rest)
    {
        string[] words = Words(rest);
        float x = 0f;
        float y = 0f;
        float seconds = 0f;
        if (words.Length != 3 || !TryNumber(words[0], out x) || !TryNumber(words[1], out y) || !TryNumber(words[2], out seconds) || seconds < 0f)
        {
            output.WriteLine("tilt: X Y SECONDS (radians a second)");
            return;
        }
        Input.gyro.rotationRateUnbiased = new Vector3(x, y, 0f);
        Run(seconds);
        Input.gyro.rotationRateUnbiased = Vector3.zero;
        Run(SettleSeconds);
    }

    // The named object and where a finger touches it; false (and said) when there is none.
    private bool Target(string verb, string name, out GameObject go, out Vector2 point)
    {
        point = Vector2.zero;
        go = Find(name);
        if (go == null)
        {
            output.WriteLine(verb + ": nothing named " + name);
            return false;
        }
        if (!ScreenPoint(go, out point))
        {
            output.WriteLine(verb + ": no camera shows " + name);
            return false;
        }
        return true;
    }

    // One finger: down at start, moved evenly by move over moveFrames frames, lifted in frame `frames`;
    // the object that it went down on, if any, gets NGUI's messages. Then the frames settle.
    private void OneFinger(Vector2 start, Vector2 move, int moveFrames, int frames, GameObject target)
    {
        Press(frames, k => new Vector2[] { start + move * Along(k, moveFrames) }, NGUIMessages(target, frames));
        Run(SettleSeconds);
    }

    // Fingers on the screen, one frame at a time: finger i at at(k)[i] in frame k, down in frame 0,
    // lifted in frame `frames`, moved or stationary between; where up(k, i) a finger other than the
    // first is lifted in frame k (and off while it stays up, down again after). after(k, move) runs
    // after each frame with the first finger's move in it.
    private void Press(int frames, Func<int, Vector2[]> at, Action<int, Vector2> after, Func<int, int, bool> up = null)
    {
        Vector2[] last = null;
        for (int k = 0; k <= frames && !Host.QuitRequested; k++)
        {
            Vector2[] now = at(k);
            List<Touch> touches = new List<Touch>();
            for (int i = 0; i < now.Length; i++)
            {
                bool wasUp = up != null && k > 0 && up(k - 1, i);
                bool isUp = up != null && up(k, i);
                if (wasUp && (isUp || k == frames))
                {
                    continue;
                }
                Vector2 delta = last == null ? Vector2.zero : now[i] - last[i];
                TouchPhase phase = k == 0 || wasUp ? TouchPhase.Began : k == frames || isUp ? TouchPhase.Ended
                    : delta == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved;
                touches.Add(new Touch(i, now[i], delta, phase));
            }
            Input.SimulateTouches(touches.ToArray());
            Frame();
            if (after != null)
            {
                after(k, touches[0].deltaPosition);
            }
            last = now;
        }
        ReportExceptions();
    }

    // What NGUI's camera sends the object that a finger went down on: the press, each move as a drag,
    // the release when the finger is lifted, and a click if it never moved; null when it cannot be touched.
    private static Action<int, Vector2> NGUIMessages(GameObject go, int frames)
    {
        if (go == null || !UICamera.IsTouchable(go))
        {
            return null;
        }
        bool dragged = false;
        return (k, move) =>
        {
            if (go == null)
            {
                return;
            }
            if (k == 0)
            {
                go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            }
            else if (move != Vector2.zero)
            {
                dragged = true;
                go.SendMessage("OnDrag", move, SendMessageOptions.DontRequireReceiver);
            }
            if (k == frames && go != null)
            {
                go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
                if (!dragged && go != null && go.activeInHierarchy)
                {
                    go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                }
            }
        };
    }

    // How far along a move of n frames frame k is (0 to 1).
    private static float Along(int k, int n)
    {
        return n <= 0 ? 1f : Mathf.Min(k, n) / (float)n;
    }

    // Frames of the loop in that many seconds (at least one).
    private static int Frames(float seconds)
    {
        return Math.Max(1, Mathf.RoundToInt(seconds / Host.FrameStep));
    }

    private void Wait(string rest)
    {
        float seconds;
        if (!TryNumber(rest, out seconds) || seconds < 0f)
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

    private static bool TryNumber(string text, out float value)
    {
        return float.TryParse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }

    private static string[] Words(string text)
    {
        return text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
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
