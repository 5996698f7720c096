/*
 * Keeps the list of languages and the table of translated terms, and answers text lookups for the
 * current language. Each TermData holds one string per language in the same order as the language
 * list, so a language's position in that list is its column in every term. Init takes both lists
 * from Locale and listens for the console's saved language; SelectStartupLanguage then picks a
 * language, and each real change raises OnLocalizeLanguageChanged. XML parsing fills the lists
 * from Resources text assets, and Compare writes a CSV of differing terms. The FlatBuffers methods
 * serialize the lists, and Deserialize reads a locale file into lists supplied by the caller.
 */
using System;
using System.Collections;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using System.IO;
using GallaNix.Localization;
using Valdemex.Util;

namespace GallaNix.Localization
{
	/// <summary>
	/// One entry of the language list. Name is the key for every lookup in LocalizationManager and
	/// is matched without regard to case.
	/// </summary>
	public class Language
	{
		public string Name;
		public string Code;
		public int ID;
		public bool Master;
		public bool IsRight2Left;

		/// <summary>
		/// Compares field by field with ordinal string comparison. lang must not be null.
		/// </summary>
		public bool SameAs(Language lang)
		{
			if (Name != lang.Name)
			{
				return false;
			}
			if (Code != lang.Code)
			{
				return false;
			}
			if (ID != lang.ID)
			{
				return false;
			}
			if (Master != lang.Master)
			{
				return false;
			}
			if (IsRight2Left != lang.IsRight2Left)
			{
				return false;
			}
			return true;
		}
	}

	/// <summary>
	/// One localized key. Languages holds one string per language in language-list order, and a
	/// null or empty entry means no translation.
	/// </summary>
	public class TermData
	{
		/// <summary>
		/// Terms created by ID alone keep this default name, which is why Compare skips it.
		/// </summary>
		public string Term = "LOCALIZATION_CONTROLL_NAME";
		public int ID;
		public string[] Languages = new string[0];

		public bool SameAs(TermData data)
		{
			if (Term != data.Term)
			{
				return false;
			}

			if (ID != data.ID)
			{
				return false;
			}

			// The comparison depends on order: both arrays must have the same length and equal
			// strings at every index.
			int nLength = Languages.Length;
			if (nLength != data.Languages.Length)
			{
				return false;
			}
			for (int i = 0; i < nLength; i++)
			{
				if (Languages[i] != data.Languages[i])
				{
					return false;
				}
			}

			return true;
		}

	}

	public partial class LocalizationManager
	{

		/// <summary>
		/// Raised only when CurrentLanguage actually changes to a known language.
		/// </summary>
		public System.Action OnLocalizeLanguageChanged;
		private static LocalizationManager _instance;
		/// <summary>
		/// Created on first access and then reused.
		/// </summary>
		public static LocalizationManager Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new LocalizationManager();
				}
				return _instance;
			}
		}

        // 현재 Font
        public GameObject CurrentFont 
        {
            get; 
            private set;
        }
        const string FontRootPath = "Fonts/";


        // 모든 나라 목록
        List<Language> m_allLanguages;
        // 모든 Terms 목록
        List<TermData> m_allTerms;

        const string LocalizationPathRoot = "Localization/oasis_";
        /// <summary>
        /// Holds the raw value sent by the console. It is kept even when it is not an exact
        /// language name, because UsingConsoleSaveLanguage matches it by substring.
        /// </summary>
        string m_consoleSavedLanguage = string.Empty;
        string m_currentLanguage = string.Empty;
        string m_localeFile = "jar:file://" + Application.dataPath + "!/assets//" + "locale.bin";
        /// <summary>
        /// Names the language whose column receives text parsed from XML. ParseLanguage sets it to
        /// the master language.
        /// </summary>
        string m_importLanguage = string.Empty;

        #region FlatBuffer Serialize

        /// <summary>
        /// Strings are created before StartLanguageBuf because FlatBuffers cannot build a string
        /// while a table is open. A null Code is left out of the table, and Deserialize turns a
        /// missing or empty code back into null.
        /// </summary>
        private FlatBuffers.VectorOffset SerializeLanguage(FlatBuffers.FlatBufferBuilder builder)
        {
            int LanguageCount = m_allLanguages.Count;
            FlatBuffers.Offset<GallaNix.Localization.LanguageBuf>[] _lang = new FlatBuffers.Offset<GallaNix.Localization.LanguageBuf>[LanguageCount];

            for (int i = 0; i < LanguageCount; i++)
            {
                Language _language = m_allLanguages[i];

                var _name = builder.CreateString(_language.Name);
                var _code = new FlatBuffers.StringOffset();

                if (_language.Code != null)
                {
                    _code = builder.CreateString(_language.Code);
                }

                GallaNix.Localization.LanguageBuf.StartLanguageBuf(builder);
                GallaNix.Localization.LanguageBuf.AddName(builder, _name);

                if (_language.Code != null)
                {
					GallaNix.Localization.LanguageBuf.AddCode(builder, _code);
				}

				GallaNix.Localization.LanguageBuf.AddID(builder, _language.ID);
                GallaNix.Localization.LanguageBuf.AddMaster(builder, _language.Master);
                GallaNix.Localization.LanguageBuf.AddIsRight2Left(builder, _language.IsRight2Left);

                _lang[i] = GallaNix.Localization.LanguageBuf.EndLanguageBuf(builder);
            }

            return GallaNix.Localization.LocaleBuf.CreateLangVector(builder, _lang);
        }

        /// <summary>
        /// The term name and every language string are created, and the string vector is built,
        /// before StartTermDataBuf opens the table. Null or empty translations are written as empty
        /// strings, which Deserialize reads back as null.
        /// </summary>
        private FlatBuffers.VectorOffset SerializeTerm(FlatBuffers.FlatBufferBuilder builder)
        {
            int TermCount = m_allTerms.Count;
            FlatBuffers.Offset<GallaNix.Localization.TermDataBuf>[] _term = new FlatBuffers.Offset<GallaNix.Localization.TermDataBuf>[TermCount];

            for (int i = 0; i < TermCount; i++)
            {
                TermData _termdata = m_allTerms[i];

                var _name = builder.CreateString(_termdata.Term);

                int LanguageCount = _termdata.Languages.Length;
                FlatBuffers.StringOffset[] _language = new FlatBuffers.StringOffset[LanguageCount];

                for (int j = 0; j < LanguageCount; j++)
                {
                    if (string.IsNullOrEmpty(_termdata.Languages[j]))
                    {
                        _language[j] = builder.CreateString(string.Empty);
                    }
                    else
                    {
                        _language[j] = builder.CreateString(_termdata.Languages[j]);
                    }
                }

                FlatBuffers.VectorOffset _langData = GallaNix.Localization.TermDataBuf.CreateLanguagesVector(builder, _language);

                GallaNix.Localization.TermDataBuf.StartTermDataBuf(builder);
                GallaNix.Localization.TermDataBuf.AddTerm(builder, _name);
                GallaNix.Localization.TermDataBuf.AddID(builder, _termdata.ID);
                GallaNix.Localization.TermDataBuf.AddLanguages(builder, _langData);

                _term[i] = GallaNix.Localization.TermDataBuf.EndTermDataBuf(builder);
            }

            return GallaNix.Localization.LocaleBuf.CreateTermVector(builder, _term);
        }

        public void Export()
        {
        }

        /// <summary>
        /// Rebuilds the language and term lists from the global XML, then writes loc.csv with one
        /// row for each term in Locale.m_locale whose column 2 text is missing or different.
        /// Missing terms go to the front of the file with an empty third field. Changed terms are
        /// appended with the XML text last. Afterwards m_allLanguages and m_allTerms hold the XML
        /// data.
        /// </summary>
        public void Compare()
        {

            m_allLanguages = new List<Language>();
            m_allTerms = new List<TermData>();

            ParseLocalization("_global", true);

            List<KeyValuePair<string, KeyValuePair<string, string>>> ChangedTerms = new List<KeyValuePair<string, KeyValuePair<string, string>>>();
            foreach (TermData data in Locale.m_locale)
            {
                if (data.Term == "LOCALIZATION_CONTROLL_NAME") continue;
                if (string.IsNullOrEmpty(data.Term)) continue;

                // The match is by exact name, and the first match wins.
                TermData termData = m_allTerms.Find((TermData output) =>
                {
                    return output.Term == data.Term;
                });

                // An error for one term is logged and that term is skipped. Examples are an array
                // with fewer than three entries or a null column 2.
                try
                {

                    if (termData == null)
                    {
                        // Commas become "__" so the text cannot split the CSV row; for example,
                        // "Yes, go" becomes "Yes__ go" before escaping. These assignments change
                        // the TermData objects in place.
                        data.Languages[2] = data.Languages[2].Replace(",", "__");
                        data.Languages[2] = EscapeString.StringLiteral(data.Languages[2]);

                        ChangedTerms.Insert(0, new KeyValuePair<string, KeyValuePair<string, string>>(data.Term, new KeyValuePair<string, string>(data.Languages[2], string.Empty)));
                    }
                    else if (termData.Languages[2] != data.Languages[2])
                    {
                        data.Languages[2] = data.Languages[2].Replace(",", "__");
                        data.Languages[2] = EscapeString.StringLiteral(data.Languages[2]);

                        termData.Languages[2] = termData.Languages[2].Replace(",", "__");
                        termData.Languages[2] = EscapeString.StringLiteral(termData.Languages[2]);

                        ChangedTerms.Add(new KeyValuePair<string, KeyValuePair<string, string>>(data.Term, new KeyValuePair<string, string>(data.Languages[2], termData.Languages[2])));
                    }
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogException(e);
                }

            }

            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, KeyValuePair<string, string>> data in ChangedTerms)
            {
                StringBuilder str = new StringBuilder(128);
                str.Append(data.Key);
                str.Append(",");
                str.Append(data.Value.Key);
                str.Append(",");
                str.Append(data.Value.Value);
                lines.Add(str.ToString());
            }

            // Writes one directory above the StreamingAssets folder and replaces any existing
            // file.
            File.WriteAllLines(Application.streamingAssetsPath + "/../loc.csv", lines.ToArray());
        }

        public void Serialize()
        {
            Export();
        }

        /// <summary>
        /// Coroutine that yields until the WWW request finishes, then appends the decoded languages
        /// and terms to the caller's lists without clearing them. The elapsed seconds of the
        /// download and of the decoding are each written to the log.
        /// </summary>
        public IEnumerator Deserialize(List<Language> languageData, List<TermData> termData)
        {
            float timestampStartLocalizationDeserialize = Time.realtimeSinceStartup;
            WWW download = new WWW(m_localeFile);
            yield return download;
            if (download.error != null)
            {
                Debug.Log(download.error);
            }
            Debug.LogError("Deserialize-" + (Time.realtimeSinceStartup - timestampStartLocalizationDeserialize));

            timestampStartLocalizationDeserialize = Time.realtimeSinceStartup;
            FlatBuffers.ByteBuffer bb = new FlatBuffers.ByteBuffer(download.bytes);
            GallaNix.Localization.LocaleBuf Locale = GallaNix.Localization.LocaleBuf.GetRootAsLocaleBuf(bb);

            int LanguageCount = Locale.LangLength;
            for (int i = 0; i < LanguageCount; i++)
            {
                GallaNix.Localization.LanguageBuf _language = Locale.GetLang(i);

                Language _data = new Language();
                _data.Name = _language.Name;
                _data.Code = _language.Code;

                // A code that was left out reads as null or empty and is stored as null, matching
                // how SerializeLanguage skipped it.
                if (string.IsNullOrEmpty(_data.Code))
                {
                    _data.Code = null;
                }

                _data.ID = _language.ID;
                _data.Master = _language.Master;
                _data.IsRight2Left = _language.IsRight2Left;

                languageData.Add(_data);
            }

            int TermCount = Locale.TermLength;
            for (int i = 0; i < TermCount; i++)
            {
                GallaNix.Localization.TermDataBuf _term = Locale.GetTerm(i);

                TermData _data = new TermData();
                _data.Term = _term.Term;
                _data.ID = _term.ID;
                _data.Languages = new string[_term.LanguagesLength];

                for (int j = 0; j < _term.LanguagesLength; j++)
                {
                    var _temp = _term.GetLanguages(j);
                    // Empty strings are stored as null, so GetTermTranslation treats them as
                    // untranslated.
                    if (string.IsNullOrEmpty(_temp))
                    {
                        _data.Languages[j] = null;
                    }
                    else
                    {
                        _data.Languages[j] = _temp;
                    }
                }

                termData.Add(_data);
            }
            Debug.LogError("Deserialize-" + (Time.realtimeSinceStartup - timestampStartLocalizationDeserialize));

        }
        #endregion

        // 언어 설정
        public string CurrentLanguage
		{
			set
			{
				// This inequality is ordinal and case-sensitive, but GetLanguageIndex ignores
				// case. With "English" current, assigning "english" is accepted, stored as given
				// and notifies listeners. Names not in the list are ignored.
				if (m_currentLanguage != value)
				{
					if (GetLanguageIndex(value) >= 0)
					{
						m_currentLanguage = value;
						NotifyLocalize();
					}
				}
			}
			get { return m_currentLanguage; }
		}

		/// <summary>
		/// Afterwards both lists are null, so GetLanguageIndex returns -1 and every translation
		/// returns its fallback until Init runs again.
		/// </summary>
		public void OnDestroy()
		{

			SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener(MessageTypes.CONSOLE_SAVE_LANGUAGE, null);

            OnLocalizeLanguageChanged = null;

            if (m_allLanguages != null)
            {
                m_allLanguages.Clear();
                m_allLanguages = null;
            }

            if (m_allTerms != null)
            {
                m_allTerms.Clear();
                m_allTerms = null;
            }
        }

		// 텀에 대한 문자열을 가져올때는 아래의 메소드를 호출합니다.
		// key : xml에 정의된 텀 키
		// escapedCharacter : 이스케이프 문자를 적용여부 입력
		// language : 지정된 언어를 사용할 경우엔 입력하고 그렇지 않을 경우엔 null
		// fallback : 실패할 경우 반환되는 문자열 입력
		// 정상 : string
		// 실패 : fallback(넘겨주지 않을 경우 키를 출력합니다.)
		public string GetTermTranslation(string term, bool escapedCharacter = false, string language = null, string fallback="")
		{
			if (string.IsNullOrEmpty(fallback))
				fallback = string.IsNullOrEmpty(term) ? "Localization key is Empty or Null!" : term;

			int nLanguageIndex = -1;
			if (language == null)
				nLanguageIndex = GetLanguageIndex(m_currentLanguage);
			else
				nLanguageIndex = GetLanguageIndex(language);

			if (nLanguageIndex < 0)
			{
				return fallback;
			}

			TermData termTarget = null;
			termTarget = GetTermData(term);

			if (termTarget != null)
			{
				// The language index doubles as the column in Languages. Example: with languages
				// [English, Korean] and term "OK" holding ["OK", null], Korean gives index 1. That
				// entry is null, so the fallback is returned.
				if ((nLanguageIndex < termTarget.Languages.Length) && (!string.IsNullOrEmpty(termTarget.Languages[nLanguageIndex])))
				{
					if (escapedCharacter)
						return EscapedCharacter(termTarget.Languages[nLanguageIndex]);
					else
						return termTarget.Languages[nLanguageIndex];
				}
			}

			return fallback;
		}

		// 플랫폼에 대응하는 언어로 설정합니다.
		// step1 : Console에 저장된 정보가 있는가? -> Yes : 해당 언어 선택
		// step2 : Console에 저장된 정보가 없거나 보유하지 않은 언어인가? : -> Yes : 현재 이 기기 언어 설정을 통해 Pick
		// step3 : 사용자가 지원하지 않는 언어일 경우 : -> Yes : 마스터 언어 설정
		public void SelectStartupLanguage()
		{
			// Step1
			if (UsingConsoleSaveLanguage())
				return;

			// Step2
			if (UsingSystemLanguage())
				return;

			// Step3
			SetMasterLanguageAsDefault();
		}

		// 언어 정보 반환
		public List<Language> GetAllLanguages()
		{
			return m_allLanguages;
		}

		/// <summary>
		/// Must run before SelectStartupLanguage and before any lookup, because those read
		/// m_allLanguages.
		/// </summary>
		public void Init()
		{
			m_allLanguages = Locale.m_languages;
			m_allTerms = Locale.m_locale;

			SimpleSingleton<NetworksManager>.Instance.AddMessageListener(MessageTypes.CONSOLE_SAVE_LANGUAGE, SyncConsoleSaveLanguage);

            LoadFonts();
        }

        private void LoadFonts()
        {
            string path = FontRootPath + "NotoSansCJKjp-Bold";
            // CurrentFont stays null if no such prefab is found in Resources. PlayLinkLocalization
            // needs it to be set.
            CurrentFont = Resources.Load<GameObject>(path);
        }

        #region NetworksManager Messages
        void SyncConsoleSaveLanguage(object _msg)
		{
			// Only string messages are used; any other type is ignored.
			if (_msg.GetType() == typeof(string))
			{
				m_consoleSavedLanguage = _msg as string;
				// The setter ignores this value unless it is an exact language name, case aside.
				CurrentLanguage = m_consoleSavedLanguage;
            }
        }
		#endregion

		bool UsingSystemLanguage()
		{
			var systemLanguageName = Application.systemLanguage.ToString();
			var languageName = GetLanguageThatContains(systemLanguageName);
			if (!string.IsNullOrEmpty(languageName))
			{
				CurrentLanguage = languageName;
				return true;
			}
			return false;
		}

		bool UsingConsoleSaveLanguage()
		{
			var languageName = GetLanguageThatContains(m_consoleSavedLanguage);
			if (!string.IsNullOrEmpty(languageName))
			{
				CurrentLanguage = languageName;
				return true;
			}
			return false;
		}

		// 마스터를 지정한 언어로 설정합니다.
		void SetMasterLanguageAsDefault()
		{
			// Picks the first language flagged Master. If there is none, the current language
			// stays unchanged.
			for (int i = 0; i < m_allLanguages.Count; ++i)
			{
				if (m_allLanguages[i].Master)
				{
					CurrentLanguage = m_allLanguages[i].Name;
					break;
				}
			}
		}

		void NotifyLocalize()
		{
			if (OnLocalizeLanguageChanged != null)
			{
				OnLocalizeLanguageChanged();
			}
		}

		// 전달된 이름에 존재하는 언어가 있는지 검색
		string GetLanguageThatContains(string Filter)
		{
			// An empty filter returns an empty string without reading the list.
			if (!string.IsNullOrEmpty(Filter))
			{
				// fix Chinese to Chinese(Simplified)
				if (Filter.Contains("Chinese"))
					Filter = Filter.Replace("Chinese", "");

				// Traces: "ChineseSimplified" becomes "Simplified"; plain "Chinese" becomes empty
				// and then "Simplified"; "ChineseTraditional" becomes "Traditional".
				if (string.Compare(Filter, "", StringComparison.OrdinalIgnoreCase) == 0)
					Filter = "Simplified";

				for (int i = 0; i < m_allLanguages.Count; ++i)
				{
					// This is a case-insensitive substring match, and the first language in list
					// order wins.
					if (m_allLanguages[i].Name.IndexOf(Filter, StringComparison.OrdinalIgnoreCase) >= 0)
					{
						return m_allLanguages[i].Name;
					}
				}
			}
			return string.Empty;
		}

		void AddLanguage(string LanguageName, bool master)
		{
			// Names already in the list, case aside, are ignored.
			if (GetLanguageIndex(LanguageName) >= 0)
				return;

			Language lang = new Language();
			lang.Name = LanguageName;
			lang.Master = master;
			// The ID is the language's position in the list when it was added.
			lang.ID = m_allLanguages.Count;

			m_allLanguages.Add(lang);
		}

		// 찾은 언어의 인덱스를 반환하는 함수, 찾지 못할 경우 -1 반환
		int GetLanguageIndex(string LanguageName)
		{
			int nRet = -1;

			if (m_allLanguages != null)
			{
				for (int i = 0; i < m_allLanguages.Count; ++i)
				{
					// Ordinal and case-insensitive. A null list gives -1.
					if (string.Compare(m_allLanguages[i].Name, LanguageName, StringComparison.OrdinalIgnoreCase) == 0)
					{
						nRet = i;
						break;
					}
				}
			}
			
			return nRet;
		}

		/// <summary>
		/// Finds the term by name, or creates it with one slot per known language. language must
		/// already be in the list, or the index of -1 raises IndexOutOfRangeException. The array
		/// length is fixed at creation, so languages added later have no slot in older terms.
		/// </summary>
		TermData AddTerm(string term, int id, string text, string language)
        {
            TermData _term = GetTermData(term);
			int nLanguageIndex = GetLanguageIndex(language);
			if (_term == null)
			{
                _term = new TermData();
                _term.Term = term;
                _term.ID = id;
				_term.Languages = new string[m_allLanguages.Count];
				_term.Languages[nLanguageIndex] = text;
                m_allTerms.Add(_term);
			}
			else
            {
                _term.Term = term;
                _term.ID = id;
                // An existing term has its ID overwritten with the latest value.
                _term.Languages[nLanguageIndex] = text;
            }

            return _term;
		}

        /// <summary>
        /// Works like the name-based overload but is keyed by ID. A new term keeps the TermData
        /// default name.
        /// </summary>
        TermData AddTerm(int id, string text, string language)
        {
            TermData _term = GetTermData(id);
            int nLanguageIndex = GetLanguageIndex(language);
            if (_term == null)
            {
                _term = new TermData();
                _term.ID = id;
                _term.Languages = new string[m_allLanguages.Count];
                _term.Languages[nLanguageIndex] = text;
                m_allTerms.Add(_term);
            }
            else
            {
                _term.ID = id;
                _term.Languages[nLanguageIndex] = text;
            }

            return _term;
        }

        /// <summary>
        /// Linear, case-sensitive search that returns the first match.
        /// </summary>
        TermData GetTermData(string term)
		{
			if (m_allTerms != null)
			{
				for (int i=0; i<m_allTerms.Count; i++)
				{
					if (m_allTerms[i].Term == term)
					{
						return m_allTerms[i];
                    }
				}
			}
			return null;
		}

        /// <summary>
        /// Returns the first term with the given ID.
        /// </summary>
        TermData GetTermData(int id)
        {
            if (m_allTerms != null)
            {
                for (int i = 0; i < m_allTerms.Count; i++)
                {
                    if (m_allTerms[i].ID == id)
                    {
                        return m_allTerms[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Removes only the first term with that name.
        /// </summary>
        void RemoveTermData(string term)
		{
			if (m_allTerms != null)
			{
				for (int i=0; i<m_allTerms.Count; i++)
				{
					if (m_allTerms[i].Term == term)
					{
						m_allTerms.RemoveAt(i);
						break;
					}
				}
			}
		}

		// 문자열에 줄바꿈, \t의 입력되는 것을 지원하기 위해서
		// \\n을 \n으로 변경하는 메소드.
		string EscapedCharacter(string str)
		{
			// Example: text containing a backslash followed by n gets a real line break at that
			// spot. Only these two sequences are converted.
			str = str.Replace("\\n", "\n");
			str = str.Replace("\\t", "\t");
			return str;
		}

		void ParseLocalization(string _importLanguage, bool _global)
		{
			// The global file sets m_importLanguage itself through ParseLanguage. Other files use
			// the name passed in here.
			m_importLanguage = _global ? string.Empty : _importLanguage;
			// Example: "_global" loads Localization/oasis__global.
			string path = LocalizationPathRoot + _importLanguage.ToLower();

			TextAsset asset = Resources.Load(path, typeof(TextAsset)) as TextAsset;

			ParseTextAsset(asset, _global);
		}

		void ParseTextAsset(TextAsset asset, bool _global)
		{

			// A missing resource is skipped silently.
			if (asset == null) return;

			XmlDocument doc = new XmlDocument();
			doc.Load(new StringReader(asset.text));

			XmlElement rootElement = doc.DocumentElement;
			if (_global)
			{
				// Languages are parsed before menu sections so that AddTerm can find the master
				// language's index and size each new term's array.
				XmlNodeList list = rootElement.GetElementsByTagName("languages");
				foreach (XmlElement languageElement in list)
				{
					ParseLanguage(languageElement);
				}

				XmlNodeList sectionMenulist = rootElement.GetElementsByTagName("sections");
				foreach (XmlElement sectionMenuElement in sectionMenulist)
				{
					XmlAttribute typeAttribute = sectionMenuElement.Attributes["type"];
					string sectionType = typeAttribute.Value;

					if (sectionType == "Menu")
					{
						ParseMenu(sectionMenuElement);
					}
				}

			}
			else
			{
				XmlNodeList list = rootElement.GetElementsByTagName("translations");
				foreach (XmlElement translationsElement in list)
				{
					ParseTranslations(translationsElement);
				}
			}
		}

		// XmlElement를 Parsing하는 함수
		void ParseLanguage(XmlElement languageElement)
		{
			XmlNodeList list = languageElement.GetElementsByTagName("l");
			foreach (XmlElement element in list)
			{
				XmlAttribute nameAttribute = element.Attributes["name"];
				XmlAttribute masterAttribute = element.Attributes["master"];

				string name = nameAttribute.Value;
				// Both attributes are required; a missing one makes Value throw
				// NullReferenceException. Only the exact text "true" marks a master.
				string master = masterAttribute.Value;

				bool legacy = master == "true";

				// If more than one language is master, the last one read becomes the import
				// column.
				if (legacy)
					m_importLanguage = name;

				AddLanguage(name, legacy);
			}
		}
		/// <summary>
		/// Returns at once when the element has no s descendants. Each d element's name becomes the
		/// term key, and each of its l elements supplies an integer ID and text for the
		/// m_importLanguage column. GetElementsByTagName searches all descendants, so recursion can
		/// visit the same d more than once; AddTerm overwrites with the same values.
		/// </summary>
		void ParseMenu(XmlElement XmlElement)
		{
			XmlNodeList sublist = XmlElement.GetElementsByTagName("s");
			if (sublist.Count == 0)
				return;

			foreach (XmlElement element in sublist)
			{
				ParseMenu(element);

				XmlNodeList list = XmlElement.GetElementsByTagName("d");
				foreach (XmlElement sectionsdElement in list)
				{
					XmlAttribute nameAttribute = sectionsdElement.Attributes["name"];
					string name = nameAttribute.Value;

					XmlNodeList lList = sectionsdElement.GetElementsByTagName("l");
					foreach (XmlElement elementL in lList)
					{
						XmlAttribute ist = elementL.Attributes["id"];
						XmlAttribute str = elementL.Attributes["text"];
						string id = ist.Value;
						string text = str.Value;


						// Convert.ToInt32 throws FormatException for a non-numeric id, which ends
						// parsing of the file.
						AddTerm(name, Convert.ToInt32(id), text, m_importLanguage);
					}
				}
			}

		}
		/// <summary>
		/// Matches each t element to a term by its integer id and stores its text in the
		/// m_importLanguage column. A term is created by ID if none matches.
		/// </summary>
		void ParseTranslations(XmlElement XmlElement)
		{
			XmlAttribute langAttribute = XmlElement.Attributes["language"];
			string language = langAttribute.Value;

			XmlNodeList list = XmlElement.GetElementsByTagName("t");
			foreach(XmlElement element in list)
			{
				XmlAttribute ist = element.Attributes["id"];
				XmlAttribute str = element.Attributes["text"];
				string id = ist.Value;
				string text = str.Value;

				AddTerm(Convert.ToInt32(ist.Value), str.Value, m_importLanguage);

			}
		}
    }
}
