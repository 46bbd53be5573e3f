// Stand-in for NGUI's helpers NGUITools, NGUIMath and NGUIDebug; not NGUI's code.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
    // A whole number from min to max, both included.
    public static int RandomRange(int min, int max)
    {
        if (min == max)
        {
            return min;
        }
        return Random.Range(min, max + 1);
    }

    // A new empty child of the parent, at its origin, unturned and unscaled, on the parent's layer.
    public static GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject();
        if (parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }
}

public static class NGUIMath
{
    // The box around the corners of every active widget at or below trans, in trans's own space
    // (an empty box at the origin when there is none).
    public static Bounds CalculateRelativeWidgetBounds(Transform trans)
    {
        bool any = false;
        Vector3 min = Vector3.zero;
        Vector3 max = Vector3.zero;
        foreach (UIWidget w in trans.GetComponentsInChildren<UIWidget>())
        {
            if (!w.enabled)
            {
                continue;
            }
            foreach (Vector3 corner in w.worldCorners)
            {
                Vector3 p = trans.InverseTransformPoint(corner);
                if (!any)
                {
                    min = p;
                    max = p;
                    any = true;
                }
                else
                {
                    min = Vector3.Min(min, p);
                    max = Vector3.Max(max, p);
                }
            }
        }
        if (!any)
        {
            return new Bounds(Vector3.zero, Vector3.zero);
        }
        return new Bounds((min + max) * 0.5f, max - min);
    }
}

// Lines logged to the screen: each one also goes to the engine's log, and they are shown as labels in
// the OnGUI pass.
public class NGUIDebug : MonoBehaviour
{
    private static readonly List<string> mLines = new List<string>();
    private static NGUIDebug mInstance;
    private static GUIStyle mStyle;

    public static void Log(string text)
    {
        Debug.Log(text);
        if (mLines.Count > 50)
        {
            mLines.RemoveAt(0);
        }
        mLines.Add(text);
        if (mInstance == null)
        {
            GameObject go = new GameObject("_NGUI Debug");
            mInstance = go.AddComponent<NGUIDebug>();
            DontDestroyOnLoad(go);
        }
    }

    public static void ClearLog()
    {
        mLines.Clear();
    }

    // The style that the lines are shown with.
    public static void SetFontStyle(GUIStyle style)
    {
        mStyle = style;
    }

    private void OnGUI()
    {
        float y = 10f;
        float lineHeight = mStyle != null && mStyle.fontSize > 0 ? mStyle.fontSize + 4f : 20f;
        foreach (string line in mLines)
        {
            Rect rect = new Rect(10f, y, Screen.width - 20f, lineHeight);
            if (mStyle != null)
            {
                GUI.Label(rect, line, mStyle);
            }
            else
            {
                GUI.Label(rect, line);
            }
            y += lineHeight;
        }
    }
}
