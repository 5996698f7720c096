using UnityEngine;
using GallaNix.Localization;

namespace GallaNix
{
    /// <summary>
    /// Header of the menu on screen: the first-level description names the menu or sub screen
    /// that is open, and fades in each time it changes.
    /// </summary>
    public class MeneDescScriptionManager : MonoBehaviour
    {
        public UILabel m_descLv1Label;

        private static MeneDescScriptionManager m_instance;
        public static MeneDescScriptionManager Instance
        {
            get { return m_instance; }
        }

        private void Awake()
        {
            m_instance = this;
        }

        private void OnDestroy()
        {
            if (m_instance == this)
            {
                m_instance = null;
            }
        }

        /// <summary>
        /// _key is a localisation key; the text fades in over _fadeDuration seconds.
        /// </summary>
        public void showMenuDesLv1(string _key, float _fadeDuration)
        {
            m_descLv1Label.text = LocalizationManager.Instance.GetTermTranslation(_key);
            m_descLv1Label.alpha = 0.0f;
            TweenAlpha.Begin(m_descLv1Label.gameObject, _fadeDuration, 1.0f);
        }
    }
}
