using System.Text;
using System.Text.RegularExpressions;

namespace GallaNix.WordFilter
{
	/// <summary>
	/// Checks player-typed text against WordFilterList. A listed word counts only as a whole word:
	/// the characters next to it must not be letters, so "Killer99" is caught by "killer" while a
	/// longer word that merely contains a listed one is not. Case is ignored, and a run of spaces
	/// in the text matches the single space of a listed phrase such as "Bank of America".
	/// </summary>
	public class WordFilterManager
	{
		private static Regex m_dirtyWordsPattern = null;

		public static bool IsIncludeDirtyWords(string _text)
		{
			if (string.IsNullOrEmpty(_text))
			{
				return false;
			}

			return getDirtyWordsPattern().IsMatch(_text);
		}

		/// <summary>
		/// Built once from the list on first use; the list is static and never changes at run time.
		/// </summary>
		private static Regex getDirtyWordsPattern()
		{
			if (m_dirtyWordsPattern == null)
			{
				StringBuilder pattern = new StringBuilder();
				pattern.Append(@"(?<!\p{L})(?:");
				bool isFirst = true;
				foreach (string word in WordFilterList.m_WordFilter)
				{
					string trimmedWord = word.Trim();
					if (trimmedWord.Length == 0)
					{
						continue;
					}

					if (!isFirst)
					{
						pattern.Append('|');
					}
					isFirst = false;
					// Every space inside a phrase accepts any run of white space in the text.
					pattern.Append(Regex.Escape(trimmedWord).Replace(@"\ ", @"\s+"));
				}
				pattern.Append(@")(?!\p{L})");

				m_dirtyWordsPattern = new Regex(pattern.ToString(), RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
			}

			return m_dirtyWordsPattern;
		}
	}
}
