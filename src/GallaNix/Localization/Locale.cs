/*
 * Shares two public static lists, Language and TermData, null unless assigned.
 */
namespace GallaNix.Localization
{
	public static partial class Locale
	{
		public static System.Collections.Generic.List<Language> m_languages;

		public static System.Collections.Generic.List<TermData> m_locale;
	}
}
