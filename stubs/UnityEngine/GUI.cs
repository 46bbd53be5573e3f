// Stand-in for the Unity engine's immediate-mode GUI (GUI, GUILayout, GUIStyle, GUISkin, GUIUtility): draws nothing, reports host clicks and typing and keeps shown texts; not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextAnchor
    {
        MiddleCenter
    }

    public enum FontStyle
    {
        Bold
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
        public Texture2D background { get; set; }
    }

    public class GUIStyle
    {
        public GUIStyle()
        {
            normal = new GUIStyleState();
            name = "";
        }

        public GUIStyle(GUIStyle other) : this()
        {
            if (other == null)
            {
                return;
            }
            name = other.name;
            normal.textColor = other.normal.textColor;
            normal.background = other.normal.background;
            font = other.font;
            fontSize = other.fontSize;
            fontStyle = other.fontStyle;
            alignment = other.alignment;
            wordWrap = other.wordWrap;
        }

        public string name { get; set; }
        public GUIStyleState normal { get; set; }
        public Font font { get; set; }
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
        public bool wordWrap { get; set; }
    }

    public class GUISkin : Object
    {
        public GUISkin()
        {
            box = new GUIStyle { name = "box" };
            button = new GUIStyle { name = "button", alignment = TextAnchor.MiddleCenter };
            label = new GUIStyle { name = "label", wordWrap = true };
            textField = new GUIStyle { name = "textfield" };
            textArea = new GUIStyle { name = "textarea", wordWrap = true };
        }
        public GUIStyle box { get; set; }
        public GUIStyle button { get; set; }
        public GUIStyle label { get; set; }
        public GUIStyle textField { get; set; }
        public GUIStyle textArea { get; set; }
    }

    public sealed class GUILayoutOption
    {
        internal GUILayoutOption(string kind, float value)
        {
            Kind = kind;
            Value = value;
        }

        internal string Kind { get; private set; }
        internal float Value { get; private set; }
    }

    // Nothing is drawn. A button returns true once in the OnGUI pass after the host asked to click
    // the button with that text (the K-th of that text in the pass); a text field or area returns
    // what the host typed into the K-th field of the pass. The texts drawn in the last pass are kept
    // for the host to show.
    public static class GUI
    {
        private static readonly List<KeyValuePair<string, int>> pendingClicks = new List<KeyValuePair<string, int>>();
        private static readonly List<KeyValuePair<string, int>> armedClicks = new List<KeyValuePair<string, int>>();
        private static readonly Dictionary<string, int> drawnButtons = new Dictionary<string, int>();
        private static readonly Dictionary<int, string> pendingTexts = new Dictionary<int, string>();
        private static readonly Dictionary<int, string> armedTexts = new Dictionary<int, string>();
        private static GUISkin currentSkin;

        // Host side

        // A click on the index-th (from 1) button with that text in the next pass.
        public static void SimulateClick(string text, int index)
        {
            pendingClicks.Add(new KeyValuePair<string, int>(text ?? "", index));
        }

        // The index-th (from 1) text field or area of the next pass gets that text, as if typed.
        public static void SimulateType(int index, string text)
        {
            pendingTexts[index] = text ?? "";
        }

        public static List<string> ShownLabels { get; } = new List<string>();

        // The texts of the text fields and areas of the last pass, in the order they were drawn.
        public static List<string> ShownFields { get; } = new List<string>();

        internal static void BeginFrame()
        {
            ShownLabels.Clear();
            ShownFields.Clear();
            drawnButtons.Clear();
            armedClicks.Clear();
            armedClicks.AddRange(pendingClicks);
            pendingClicks.Clear();
            armedTexts.Clear();
            foreach (KeyValuePair<int, string> typed in pendingTexts)
            {
                armedTexts.Add(typed.Key, typed.Value);
            }
            pendingTexts.Clear();
            matrix = Matrix4x4.identity;
        }

        internal static void EndFrame()
        {
            armedClicks.Clear();
            armedTexts.Clear();
        }

        internal static void Reset()
        {
            pendingClicks.Clear();
            armedClicks.Clear();
            drawnButtons.Clear();
            pendingTexts.Clear();
            armedTexts.Clear();
            ShownLabels.Clear();
            ShownFields.Clear();
            currentSkin = null;
            color = Color.white;
            contentColor = Color.white;
            backgroundColor = Color.white;
            matrix = Matrix4x4.identity;
            enabled = true;
            depth = 0;
        }

        internal static void Show(string text)
        {
            ShownLabels.Add(text ?? "");
        }

        // Counts the buttons of each text in the pass; true for the one that the host clicked.
        internal static bool TakeClick(string text)
        {
            text = text ?? "";
            int count;
            drawnButtons.TryGetValue(text, out count);
            drawnButtons[text] = ++count;
            return armedClicks.Remove(new KeyValuePair<string, int>(text, count));
        }

        // The text that a field shows after this pass: what the host typed into it, else its own.
        internal static string Field(string text)
        {
            string typed;
            if (armedTexts.TryGetValue(ShownFields.Count + 1, out typed))
            {
                text = typed;
            }
            ShownFields.Add(text ?? "");
            return text;
        }

        // What the code calls

        public static Color color { get; set; } = Color.white;
        public static Color contentColor { get; set; } = Color.white;
        public static Color backgroundColor { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static bool enabled { get; set; } = true;
        public static int depth { get; set; }

        public static GUISkin skin
        {
            get
            {
                if (currentSkin == null)
                {
                    currentSkin = new GUISkin();
                }
                return currentSkin;
            }
            set { currentSkin = value; }
        }

        public static void Label(Rect position, string text)
        {
            Show(text);
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            Show(text);
        }

        public static void Box(Rect position, string text)
        {
            Show(text);
        }

        public static void Box(Rect position, string text, GUIStyle style)
        {
            Show(text);
        }

        public static bool Button(Rect position, string text)
        {
            Show(text);
            return TakeClick(text);
        }

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Show(text);
            return TakeClick(text);
        }

        public static string TextArea(Rect position, string text)
        {
            return Field(text);
        }

        public static void DrawTexture(Rect position, Texture image)
        {
        }
    }

    public static class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options)
        {
            GUI.Show(text);
        }

        public static void Box(string text, params GUILayoutOption[] options)
        {
            GUI.Show(text);
        }

        public static bool Button(string text, params GUILayoutOption[] options)
        {
            GUI.Show(text);
            return GUI.TakeClick(text);
        }

        public static GUILayoutOption Width(float width)
        {
            return new GUILayoutOption("Width", width);
        }

        public static GUILayoutOption Height(float height)
        {
            return new GUILayoutOption("Height", height);
        }

        public static GUILayoutOption MaxWidth(float maxWidth)
        {
            return new GUILayoutOption("MaxWidth", maxWidth);
        }

        public static void BeginArea(Rect screenRect)
        {
        }

        public static void EndArea()
        {
        }
    }

    public static class GUIUtility
    {
        // Both change GUI.matrix around the pivot, as later drawing would use it.
        public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint)
        {
            Vector3 pivot = new Vector3(pivotPoint.x, pivotPoint.y, 0f);
            GUI.matrix = Matrix4x4.Translate(pivot) * Matrix4x4.Scale(new Vector3(scale.x, scale.y, 1f))
                * Matrix4x4.Translate(-pivot) * GUI.matrix;
        }

        public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
        {
            Vector3 pivot = new Vector3(pivotPoint.x, pivotPoint.y, 0f);
            GUI.matrix = Matrix4x4.Translate(pivot) * Matrix4x4.Rotate(Quaternion.Euler(0f, 0f, angle))
                * Matrix4x4.Translate(-pivot) * GUI.matrix;
        }
    }
}
