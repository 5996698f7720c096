// Stand-in for the engine's immediate-mode GUI used by on-screen overlays: GUI.Label, GUIStyle, GUIStyleState,
// GUIContent. Nothing is rendered: a label is only measured. Sizes use a fixed glyph box (0.6 x fontSize wide,
// 1.2 x fontSize high per line; fontSize 0 means the default 13).
using System;

namespace UnityEngine
{
    public class GUIContent
    {
        public string text;

        public GUIContent() { text = ""; }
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
        public bool wordWrap;
        public TextAnchor alignment;

        public GUIStyle() { }

        public GUIStyle(GUIStyle other)
        {
            normal = new GUIStyleState { textColor = other.normal.textColor };
            fontStyle = other.fontStyle;
            fontSize = other.fontSize;
            richText = other.richText;
            wordWrap = other.wordWrap;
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

        public float CalcHeight(GUIContent content, float width)
        {
            float charsPerLine = Math.Max(1f, (float)Math.Floor(width / (Size * 0.6f)));
            int lines = 0;
            foreach (string l in (content.text ?? "").Split('\n'))
                lines += wordWrap ? Math.Max(1, (int)Math.Ceiling(l.Length / charsPerLine)) : 1;
            return lines * Size * 1.2f;
        }
    }

    public static class GUI
    {
        public static void Label(Rect position, string text, GUIStyle style) { }
    }
}
