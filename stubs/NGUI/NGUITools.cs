// Stand-in for NGUI's helper classes: NGUITools (object and component helpers) and NGUIText (text
// measuring with the label's settings; the stand-in's fonts are blank, so each glyph is half the font size
// wide, a wide (CJK) glyph the full size).
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
    public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }

    public static bool GetActive(Behaviour mb) { return mb != null && mb.enabled && mb.gameObject.activeInHierarchy; }

    public static void SetActive(GameObject go, bool state) { if (go != null) go.SetActive(state); }

    // Between min and max, both included.
    public static int RandomRange(int min, int max)
    {
        if (min == max) return min;
        return Random.Range(min, max + 1);
    }

    public static T AddMissingComponent<T>(this GameObject go) where T : Component
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        return comp;
    }

    // The children are taken off the parent at once and destroyed at the end of the frame.
    public static void DestroyChildren(this Transform t)
    {
        while (t.childCount != 0)
        {
            Transform child = t.GetChild(0);
            child.parent = null;
            Object.Destroy(child.gameObject);
        }
    }

    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null) return null;
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null) return comp;
        }
        return null;
    }

    public static T FindInParents<T>(Transform trans) where T : Component { return trans != null ? FindInParents<T>(trans.gameObject) : null; }
}

public static class NGUIText
{
    public enum Alignment { Automatic, Left, Center, Right, Justified }

    // The settings of the label being measured (UILabel.UpdateNGUIText fills them in).
    public static int fontSize = 16;
    public static int regionWidth = 1000000;
    public static int maxLines = 0;

    public static float GlyphWidth(char c)
    {
        return c >= 0x2E80 ? fontSize : fontSize * 0.5f;
    }

    // The text as it prints: wrapped between words within regionWidth (a word wider than that is cut), at
    // most maxLines lines.
    public static string WrapText(string text)
    {
        var lines = new List<string>();
        foreach (string paragraph in (text ?? string.Empty).Split('\n'))
        {
            string line = null;
            foreach (string word in paragraph.Split(' '))
            {
                string candidate = line == null ? word : line + " " + word;
                if (PrintedWidth(candidate) <= regionWidth) { line = candidate; continue; }
                if (line != null) lines.Add(line);
                string w = word;
                while (w.Length > 1 && PrintedWidth(w) > regionWidth)
                {
                    int n = 1;
                    while (n < w.Length - 1 && PrintedWidth(w.Substring(0, n + 1)) <= regionWidth) ++n;
                    lines.Add(w.Substring(0, n));
                    w = w.Substring(n);
                }
                line = w;
            }
            lines.Add(line ?? string.Empty);
        }
        if (maxLines > 0 && lines.Count > maxLines) lines.RemoveRange(maxLines, lines.Count - maxLines);
        return string.Join("\n", lines);
    }

    static float PrintedWidth(string line)
    {
        float w = 0f;
        foreach (char c in line) w += GlyphWidth(c);
        return w;
    }

    // The size of the text with its line breaks (no wrapping).
    public static Vector2 CalculatePrintedSize(string text)
    {
        if (string.IsNullOrEmpty(text)) return Vector2.zero;
        string[] lines = text.Split('\n');
        float x = 0f;
        foreach (string l in lines) x = Mathf.Max(x, PrintedWidth(l));
        float y = lines.Length * fontSize;
        return new Vector2(Mathf.Round(x), Mathf.Round(y));
    }
}
