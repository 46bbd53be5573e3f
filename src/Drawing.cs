/*
 * Immediate-mode GUI helpers that draw lines and filled rectangles by stretching a lazily created
 * 1x1 texture; they rely on GUI state, so they belong in OnGUI.
 */
using UnityEngine;

public class Drawing  {
    public static Texture2D lineTex;
    public static Texture2D rectTex;

    /// <summary>
    /// Short overloads fall back to GUI.contentColor and a width of 1.
    /// </summary>
    public static void DrawLine(Rect rect) { DrawLine(rect, GUI.contentColor, 1.0f); }
    public static void DrawLine(Rect rect, Color color) { DrawLine(rect, color, 1.0f); }
    public static void DrawLine(Rect rect, float width) { DrawLine(rect, GUI.contentColor, width); }
    /// <summary>
    /// Draws the rectangle's diagonal, from its top-left corner to its bottom-right corner.
    /// </summary>
    public static void DrawLine(Rect rect, Color color, float width) { DrawLine(new Vector2(rect.x, rect.y), new Vector2(rect.x + rect.width, rect.y + rect.height), color, width); }
    public static void DrawLine(Vector2 pointA, Vector2 pointB) { DrawLine(pointA, pointB, GUI.contentColor, 1.0f); }
    public static void DrawLine(Vector2 pointA, Vector2 pointB, Color color) { DrawLine(pointA, pointB, color, 1.0f); }
    public static void DrawLine(Vector2 pointA, Vector2 pointB, float width) { DrawLine(pointA, pointB, GUI.contentColor, width); }
    public static void DrawLine(Vector2 pointA, Vector2 pointB, Color color, float width) {
        Matrix4x4 matrix = GUI.matrix;
        if (!lineTex) { lineTex = new Texture2D(1, 1); }
        Color savedColor = GUI.color;
        GUI.color = color;
        // Vector3.Angle is unsigned, so the sign comes from the y order; A (0,10) to B (10,0)
        // gives 45, which is negated to -45.
        float angle = Vector3.Angle(pointB - pointA, Vector2.right);
        if (pointA.y > pointB.y) { angle = -angle; }
        // Scales the unit texture to the line's length and width, then rotates it about pointA;
        // GUI.matrix and colour are restored after drawing.
        GUIUtility.ScaleAroundPivot(new Vector2((pointB - pointA).magnitude, width), new Vector2(pointA.x, pointA.y + 0.5f));
        GUIUtility.RotateAroundPivot(angle, pointA);
        GUI.DrawTexture(new Rect(pointA.x, pointA.y, 1, 1), lineTex);
        GUI.matrix = matrix;
        GUI.color = savedColor;
    }
    public static void DrawRect(Rect rect, Color colr) {
        if (!rectTex) {
            rectTex = new Texture2D(1, 1);
        }

        Color savedColor = GUI.color;
        GUI.color = colr;

        GUI.DrawTexture(rect, rectTex);
        GUI.color = savedColor;
    }
}
