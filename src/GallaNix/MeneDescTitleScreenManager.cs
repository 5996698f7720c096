using UnityEngine;

namespace GallaNix
{
    /// <summary>
    /// Header of the title screen, naming the step the player is on (connection list, hotspot
    /// help). The title screen passes text it has already translated.
    /// </summary>
    public class MeneDescTitleScreenManager : MonoBehaviour
    {
        public UILabel m_descLv1Label;

        /// <summary>
        /// The text fades in over _fadeDuration seconds.
        /// </summary>
        public void showMenuDesLv1(string _text, float _fadeDuration)
        {
            m_descLv1Label.text = _text;
            m_descLv1Label.alpha = 0.0f;
            TweenAlpha.Begin(m_descLv1Label.gameObject, _fadeDuration, 1.0f);
        }
    }
}
