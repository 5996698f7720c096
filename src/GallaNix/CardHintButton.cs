/*
 * Runs a hint button's appearance. On Show the collider and all visuals go off for three seconds,
 * then the label appears and clicks are enabled, and the normal and glow sprites alternate three
 * times before the button settles on glow. Show only works while IsCanShowCardHint is set, and
 * clearing that flag hides the button.
 */
using System.Collections;
using UnityEngine;

namespace GallaNix
{
    public class CardHintButton : MonoBehaviour
    {
        private const int SHOW_GLOW_COUNT = 3;
        private const float GLOW_INTERVAL_TIME = 0.33f;
        private const float SHOW_DELAY_TIME = 3.0f;
        public GameObject m_NormalButton;
        public GameObject m_GlowButton;
        public GameObject m_Label;

        private bool m_isCanShowCardHint = false;
        public bool IsCanShowCardHint
        {
            get
            {
                return m_isCanShowCardHint;
            }

            set
            {
                m_isCanShowCardHint = value;
                // Setting the flag to true does not display anything by itself; Show still has to
                // be called.
                if(!m_isCanShowCardHint)
                {
                    Hide();
                }
            }
        }
        public void Show()
        {
            // The inactive check keeps repeated Show calls from starting overlapping sequences.
            // Hide deactivates the object, which in Unity stops this coroutine, so the next Show
            // starts the sequence again from the delay.
            if(m_isCanShowCardHint && !gameObject.activeSelf)
            {
                gameObject.SetActive(true);
                StartCoroutine(showImp());
            }
        }
        public void Hide()
        {
            if(gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }
        }
        
        private IEnumerator showImp()
        {
            Collider collider = gameObject.GetComponent<Collider>();
            collider.enabled = false;
            m_NormalButton.SetActive(false);
            m_GlowButton.SetActive(false);
            m_Label.SetActive(false);

            yield return new WaitForSeconds(SHOW_DELAY_TIME);
            collider.enabled = true;
            m_Label.SetActive(true);
            
            // Each pass waits two intervals, so the three passes take about 1.98 s (6 × 0.33 s)
            // before the final glow state.
            for (int i = 0; i < SHOW_GLOW_COUNT; ++i)
            {
                m_NormalButton.SetActive(true);
                m_GlowButton.SetActive(false);
                yield return new WaitForSeconds(GLOW_INTERVAL_TIME);
                m_NormalButton.SetActive(false);
                m_GlowButton.SetActive(true);
                yield return new WaitForSeconds(GLOW_INTERVAL_TIME);
            }

            m_NormalButton.SetActive(false);
            m_GlowButton.SetActive(true);
        }
    }
}
