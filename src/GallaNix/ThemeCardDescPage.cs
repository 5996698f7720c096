/*
 * Shows a pop-up with the localized title and description of a theme card, and hides it again.
 * Both texts are looked up by keys built from the card function name in upper case.
 */
using UnityEngine;

namespace GallaNix
{
    public class ThemeCardDescPage : MonoBehaviour
    {
        private const string THEME_CARD_DESC_NAME_ROOT = "UI_TUTORIAL_THEME_POP-UP_";
        private const string THEME_CARD_DESC_TITLE = "_NAME";

        public UILabel ThemeCardTitleLabel;
        public UILabel ThemeCardDescLabel;

        public void Show(string _cardFunctionName)
        {
            this.ThemeCardTitleLabel.text = this.getThemeCardDescTitle(_cardFunctionName);
            this.ThemeCardDescLabel.text = this.getThemeCardDescContent(_cardFunctionName);
            this.gameObject.SetActive(true);
        }

        public void Hide()
        {
            this.gameObject.SetActive(false);
        }

        private string getThemeCardDescTitle(string _cardFunctionName)
        {
            // For example "skip" gives the title key "UI_TUTORIAL_THEME_POP-UP_SKIP_NAME", and the
            // content key is the same without "_NAME". _cardFunctionName must not be null.
            string descTitle = THEME_CARD_DESC_NAME_ROOT + _cardFunctionName.ToUpper() + THEME_CARD_DESC_TITLE;

            return Localization.LocalizationManager.Instance.GetTermTranslation(descTitle);
        }

        private string getThemeCardDescContent(string _cardFunctionName)
        {
            string descContent = THEME_CARD_DESC_NAME_ROOT + _cardFunctionName.ToUpper();

            return Localization.LocalizationManager.Instance.GetTermTranslation(descContent);
        }
    }
}
