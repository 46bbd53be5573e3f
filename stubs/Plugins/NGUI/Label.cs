// Stand-in for NGUI's UILabel (text with a measured size; nothing is drawn); not NGUI's code.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

// Text is measured, not drawn: a character is fontSize/2 wide and a line fontSize high (plus the line
// spacing between lines). A label resizes freely (its width and height follow its text) until the code
// gives it a width; from then on its text wraps at that width and its height follows the text.
public class UILabel : UIWidget
{
    public enum Overflow
    {
        ResizeFreely,
        ResizeHeight,
    }

    [SerializeField] private string mText = "";
    [SerializeField] private int mFontSize = 16;
    [SerializeField] private int mSpacingY;
    [SerializeField] private Overflow mOverflow = Overflow.ResizeFreely;

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }

    public int fontSize
    {
        get { return mFontSize; }
        set { mFontSize = value; }
    }

    // Extra space between two lines, in pixels.
    public int VerticalLineSpacing
    {
        get { return mSpacingY; }
        set { mSpacingY = value; }
    }

    public override int width
    {
        get
        {
            if (mOverflow == Overflow.ResizeFreely)
            {
                return Mathf.CeilToInt(MeasureText().x);
            }
            return base.width;
        }
        set
        {
            base.width = value;
            if (mOverflow == Overflow.ResizeFreely)
            {
                mOverflow = Overflow.ResizeHeight;
            }
        }
    }

    public override int height
    {
        get
        {
            if (mOverflow == Overflow.ResizeFreely || mOverflow == Overflow.ResizeHeight)
            {
                return Mathf.CeilToInt(MeasureText().y);
            }
            return base.height;
        }
        set { base.height = value; }
    }

    // Size of the text as laid out: its widest line and the height of all its lines.
    public Vector2 printedSize
    {
        get { return MeasureText(); }
    }

    private float CharWidth
    {
        get { return Mathf.Max(0, mFontSize) * 0.5f; }
    }

    private Vector2 MeasureText()
    {
        List<string> lines = Lines();
        if (lines.Count == 0)
        {
            return Vector2.zero;
        }
        int longest = 0;
        foreach (string line in lines)
        {
            longest = Mathf.Max(longest, line.Length);
        }
        float lineHeight = Mathf.Max(0, mFontSize);
        float h = lines.Count * lineHeight + (lines.Count - 1) * mSpacingY;
        return new Vector2(longest * CharWidth, Mathf.Max(0f, h));
    }

    // The lines of the text without colour codes, wrapped at the width unless the label resizes freely.
    private List<string> Lines()
    {
        List<string> lines = new List<string>();
        string plain = StripCodes(mText);
        if (plain.Length == 0)
        {
            return lines;
        }
        int maxChars = int.MaxValue;
        if (mOverflow != Overflow.ResizeFreely && CharWidth > 0f)
        {
            maxChars = Mathf.Max(1, Mathf.FloorToInt(base.width / CharWidth));
        }
        foreach (string paragraph in plain.Replace("\r", "").Split('\n'))
        {
            Wrap(paragraph, maxChars, lines);
        }
        return lines;
    }

    private static void Wrap(string paragraph, int maxChars, List<string> lines)
    {
        if (paragraph.Length <= maxChars)
        {
            lines.Add(paragraph);
            return;
        }
        StringBuilder line = new StringBuilder();
        foreach (string word in paragraph.Split(' '))
        {
            string rest = word;
            if (line.Length > 0 && line.Length + 1 + rest.Length > maxChars)
            {
                lines.Add(line.ToString());
                line.Length = 0;
            }
            while (rest.Length > maxChars)
            {
                if (line.Length > 0)
                {
                    lines.Add(line.ToString());
                    line.Length = 0;
                }
                lines.Add(rest.Substring(0, maxChars));
                rest = rest.Substring(maxChars);
            }
            if (line.Length > 0)
            {
                line.Append(' ');
            }
            line.Append(rest);
        }
        lines.Add(line.ToString());
    }

    // Removes the colour codes "[rrggbb]" and "[-]" that labels show as colours, not as text.
    private static string StripCodes(string s)
    {
        if (s.IndexOf('[') < 0)
        {
            return s;
        }
        StringBuilder sb = new StringBuilder(s.Length);
        int i = 0;
        while (i < s.Length)
        {
            if (s[i] == '[' && i + 2 < s.Length && s[i + 1] == '-' && s[i + 2] == ']')
            {
                i += 3;
                continue;
            }
            if (s[i] == '[' && i + 7 < s.Length && s[i + 7] == ']' && IsHex(s, i + 1, 6))
            {
                i += 8;
                continue;
            }
            sb.Append(s[i]);
            i++;
        }
        return sb.ToString();
    }

    private static bool IsHex(string s, int start, int count)
    {
        for (int i = start; i < start + count; i++)
        {
            if (!System.Uri.IsHexDigit(s[i]))
            {
                return false;
            }
        }
        return true;
    }

    // A label's size comes from its text, so only the position is rounded.
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
    }
}
