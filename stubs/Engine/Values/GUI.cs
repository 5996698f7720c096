// Stand-in for the engine's immediate-mode GUI used by on-screen overlays: GUI.Label, GUIStyle, GUIStyleState,
// GUIContent. Nothing is rendered: a label is measured, and the texts labelled by the last frame's OnGUI are kept
// (GUI.Labels). Sizes use a fixed glyph box (0.6 x fontSize wide, 1.2 x fontSize high per line; fontSize 0 means
// the default 13).
using System;

namespace UnityEngine
{
    public class GUIContent
    {
        public string text;

        public GUIContent(string text) { this.text = text; }
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public FontStyle fontStyle;
        public int fontSize;
        public bool richText;
        public TextAnchor alignment;

        public GUIStyle() { }

        public GUIStyle(GUIStyle other)
        {
            normal = new GUIStyleState { textColor = other.normal.textColor };
            fontStyle = other.fontStyle;
            fontSize = other.fontSize;
            richText = other.richText;
            alignment = other.alignment;
        }

        float Size { get { return fontSize > 0 ? fontSize : 13; } }

        public Vector2 CalcSize(GUIContent content)
        {
            string[] lines = (content.text ?? "").Split('\n');
            int longest = 0;
            foreach (string l in lines) longest = Math.Max(longest, l.Length);
            return new Vector2(longest * Size * 0.6f, lines.Length * Size * 1.2f);
        }

        // Without word wrap (the default) the width does not matter.
        public float CalcHeight(GUIContent content, float width) { return CalcSize(content).y; }
    }

    public static class GUI
    {
        static readonly System.Collections.Generic.List<string> s_Labels = new System.Collections.Generic.List<string>();

        // The texts labelled by the last frame's OnGUI calls, in order.
        public static string[] Labels { get { return s_Labels.ToArray(); } }

        internal static void NewFrame() { s_Labels.Clear(); }

        public static void Label(Rect position, string text, GUIStyle style) { s_Labels.Add(text); }
    }
}
