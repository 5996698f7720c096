using System.Collections.Generic;

namespace GallaNix.Localization
{
	public static partial class Locale
	{
		/// <summary>
		/// Fills both lists on first use, before LocalizationManager.Init takes them, from the XML
		/// files under Resources/Localization (see LocalizationManager.ImportLocale).
		/// </summary>
		static Locale()
		{
			m_languages = new List<Language>();
			m_locale = new List<TermData>();
			LocalizationManager.Instance.ImportLocale(m_languages, m_locale);
		}
	}

	public partial class LocalizationManager
	{
		/// <summary>
		/// Reads the locale data into the given lists: "oasis__global" holds the languages and the
		/// master language's texts, and each other language has its "oasis_&lt;name&gt;" file of
		/// translations matched by term ID.
		/// </summary>
		internal void ImportLocale(List<Language> languages, List<TermData> terms)
		{
			m_allLanguages = languages;
			m_allTerms = terms;

			ParseLocalization("_global", true);
			for (int i = 0; i < languages.Count; ++i)
			{
				if (!languages[i].Master)
				{
					ParseLocalization(languages[i].Name, false);
				}
			}
		}
	}
}
