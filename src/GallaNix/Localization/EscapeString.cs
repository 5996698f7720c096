/*
 * Copies a text character by character, turning each backslash, double quote, newline, carriage
 * return and tab into its two-character escape; no surrounding quotes are added.
 */
using System.Text;

namespace GallaNix.Localization
{
    /// <summary>
    /// Writes a text as a string literal: backslashes, quotes and control characters escaped.
    /// </summary>
    public static class EscapeString
    {
        public static string StringLiteral(string _text)
        {
            // A null text throws here. The capacity is only a starting size, so escapes just grow
            // the builder: a"b (3 characters) comes out as a\"b (4).
            StringBuilder literal = new StringBuilder(_text.Length + 2);
            foreach (char c in _text)
            {
                switch (c)
                {
                    case '\\': literal.Append("\\\\"); break;
                    case '"': literal.Append("\\\""); break;
                    case '\n': literal.Append("\\n"); break;
                    case '\r': literal.Append("\\r"); break;
                    case '\t': literal.Append("\\t"); break;
                    default: literal.Append(c); break;
                }
            }
            return literal.ToString();
        }
    }
}
