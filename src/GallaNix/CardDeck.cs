/*
 * Sets the deck mesh's material from the current theme on Awake and runs the deck's draw-card
 * hint: a start trigger, then after a delay a phone or pad variant. Hiding fires a reset trigger
 * instead.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

namespace GallaNix
{
    internal class CardDeck : MonoBehaviour
    {
        private const float SHOW_DELAY_TIME = 5f;

        #region Variables Editor
        public Material[] ThemeMat;
        #endregion

        #region Variables Hidden
        [HideInInspector]
        public MeshRenderer m_DeckMesh;

        [HideInInspector]
        public Animator m_DeckAnimator;
        #endregion

        private void Awake()
        {
            // The theme value cast to int indexes ThemeMat, so the array needs an entry for each
            // theme.
            m_DeckMesh.material = ThemeMat[(int)ThemeManager.Instance.CurrentTheme];
        }

        public void ShowDrawCardTips()
        {
            StartCoroutine(showDrawCardTipsImp());
        }

        IEnumerator showDrawCardTipsImp()
        {
            m_DeckAnimator.SetTrigger("start");
            yield return new WaitForSeconds(SHOW_DELAY_TIME);
            if (Util.IsUsePhoneScreen)
            {
                m_DeckAnimator.SetTrigger("start02");
            }
            else
            {
                m_DeckAnimator.SetTrigger("start02pad");
            }
        }

        public void HideDrawCardTips()
        {
            // Cancels the pending delayed trigger so it cannot fire after the hint is hidden.
            StopAllCoroutines();
            m_DeckAnimator.SetTrigger("begin");
        }
    }
}
