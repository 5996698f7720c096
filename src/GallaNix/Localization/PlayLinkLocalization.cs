/*
 * Localizes the text of a UILabel or TextMesh on the same object through LocalizationManager and
 * applies the manager's current font. Awake always sets the font and stops there when
 * IsOnlySetFont is on. Otherwise the text is translated from LocalizationKey and refreshed on each
 * language change. With IsSetLocalizationKeyInCode, the text is instead translated whenever code
 * changes the label's text, and that text is used as the key.
 */
using UnityEngine;

namespace GallaNix.Localization
{
	public class PlayLinkLocalization : MonoBehaviour
	{
		public bool IsSetLocalizationKeyInCode = false;
		public bool IsEscapedCharacter = false;
		public bool IsOnlySetFont = false;
		public string LocalizationKey;



        void Awake()
        {
            if (IsOnlySetFont)
            {
                ChangeCurrentFont();
            }
            else
            {
                ChangeCurrentFont();
                if (!IsSetLocalizationKeyInCode)
                {
                    LocalizationManager.Instance.OnLocalizeLanguageChanged += UpdateLocalizationText;
                    ProcessLocalization(LocalizationKey);
                }
                else
                {
                    // This path does not subscribe to language changes, so the label is
                    // retranslated only when its text changes.
                    UILabel label = transform.GetComponent<UILabel>();
                    if (label != null)
                    {
                        label.mOnTextChanged = ProcessLocalizationInCode;
                    }
                }
            }
		}

		void Start()
        {
        }

		void OnDestroy()
		{
			// Runs whether or not Awake subscribed; removing a handler that was never added has no
			// effect.
			LocalizationManager.Instance.OnLocalizeLanguageChanged -= UpdateLocalizationText;
		}

		void ProcessLocalizationInCode()
		{
            UILabel label = transform.GetComponent<UILabel>();
            if (label != null)
            {
                ProcessLocalization(label.text);
            }
        }

		void ProcessLocalization(string _key)
		{
			UILabel label = transform.GetComponent<UILabel>();
			if (label != null)
			{
				// The empty fallback makes a missing translation show the key itself.
				label.text = LocalizationManager.Instance.GetTermTranslation(_key, IsEscapedCharacter, null, string.Empty);
			}

			TextMesh textmesh = transform.GetComponent<TextMesh>();
			if (textmesh != null)
			{
				textmesh.text = LocalizationManager.Instance.GetTermTranslation(_key, IsEscapedCharacter, null, string.Empty);
            }
        }

        void ChangeCurrentFont()
        {
            // CurrentFont must be loaded and carry a UIFont, or the GetComponent calls below
            // throw.
            GameObject currentFont = LocalizationManager.Instance.CurrentFont;

            UILabel label = transform.GetComponent<UILabel>();
            if (label != null)
            {
                label.ambigiousFont = currentFont.GetComponent<UIFont>();
                label.fontStyle = currentFont.GetComponent<UIFont>().dynamicFontStyle;

                if (label.overflowMethod == UILabel.Overflow.ShrinkContent)
                {
                    label.keepCrispWhenShrunk = UILabel.Crispness.Never;
                }
            }
            TextMesh textmesh = transform.GetComponent<TextMesh>();
            if (textmesh != null)
            {
                Font font = currentFont.GetComponent<UIFont>().dynamicFont;
                textmesh.font = font;
                textmesh.fontStyle = currentFont.GetComponent<UIFont>().dynamicFontStyle;
            }
        }

		#region User Handlers
		void UpdateLocalizationText()
		{
			ProcessLocalization(LocalizationKey);
		}
		#endregion
	}

}
