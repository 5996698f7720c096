/*
 * Drives one row of a title list by toggling its backgrounds, medal, name, progress and favourite
 * panel from m_data. The layout depends on whether the row is the current title or another one,
 * and on whether the title is unlocked. SetStatus switches straight to one of four layouts. For
 * locked titles, SetStatusWithAnimation fades the amount container and applies SetStatus from the
 * tween's finish callback. SetAsFavouriteTitle marks an unlocked, non-favourite title through
 * TitleXPSystem, has the scene's MedalSystemManager reset title states and update its buttons, and
 * redraws this row as current.
 */
using UnityEngine;
using System.Collections;
using UNO.GamePlay;
using Valdemex.Util;
using GallaNix.Localization;

namespace GallaNix
{
    
    public class TitleItem : MonoBehaviour
    {
        /// <summary>
        /// Current uses the current-line background; Other uses the other-line backgrounds.
        /// </summary>
        public enum EState
        {
            Current = 0,
            Other = 1,
        }

        public GameObject                               m_medalSprit;
        public GameObject                               m_bg_currentLineSprit;
        public GameObject                               m_bg_otherLineSprit;
        public GameObject                               m_bg_otherLineNoHeadSprit;
        public GameObject                               m_titleProgressLabel;
        public GameObject                               m_titleNameLabel;
        public GameObject                               m_favouritePanel;
        public GameObject                               m_favouriteDescSprite;
        public GameObject                               m_favouriteHeartSprite;
        public GameObject                               m_percentLabel;
        public GameObject                               m_amountContainer;
        /// <summary>
        /// Source of Unlocked, IsFavourite, Progress, TitleName and TitlePicURL, so it must be set
        /// before any status or favourite call.
        /// </summary>
        public TitleData                                m_data;
     
        /// <summary>
        /// Hides the display elements until a SetStatus call picks a layout; the favourite panel
        /// and the amount container are left as they are.
        /// </summary>
        void Awake()
        {
            m_medalSprit.SetActive(false);
            m_bg_currentLineSprit.SetActive(false);
            m_bg_otherLineSprit.SetActive(false);
            m_bg_otherLineNoHeadSprit.SetActive(false);
            m_titleProgressLabel.SetActive(false);
            m_titleNameLabel.SetActive(false);
            m_percentLabel.SetActive(false);
        }

        void Start()
        {
            // Reaches the label by the child path DescSprite/Label; if that path is missing, Find
            // returns null and GetComponent throws.
            m_favouritePanel.transform.Find("DescSprite/Label").GetComponent<UILabel>().text = 
                LocalizationManager.Instance.GetTermTranslation("UI_TITLE_MENU_TIP_FAV");
        }

        /// <summary>
        /// The state picks the Current or Other layout and m_data.Unlocked picks the locked or
        /// unlocked variant; only unlocked titles can show the favourite panel.
        /// </summary>
        public void SetStatus(EState _state)
        {
            switch (_state)
            {
                case EState.Current:
                    if (m_data.Unlocked)
                    {
                        ShowFavouriteState(true);
                        SetCurrentUnlockedState();
                    }
                    else
                    {
                        ShowFavouriteState(false);
                        SetCurrentLockedState();
                    }
                    break;

                case EState.Other:
                    if (m_data.Unlocked)
                    {
                        ShowFavouriteState(true);
                        SetOtherUnlockedState();
                    }
                    else
                    {
                        ShowFavouriteState(false);
                        SetOtherLockedState();
                    }
                    break;
            }
        }

        /// <summary>
        /// Locked current row: no medal, the current-line background, and the name with the
        /// progress and percent labels.
        /// </summary>
        private void SetCurrentLockedState()
        {
            m_medalSprit.SetActive(false);

            m_bg_currentLineSprit.SetActive(true);
            m_bg_otherLineSprit.SetActive(false);
            m_bg_otherLineNoHeadSprit.SetActive(false);
            m_titleProgressLabel.SetActive(true);
            m_titleNameLabel.SetActive(true);
            m_percentLabel.SetActive(true);

            // For example, a Progress of 0.375 is shown as 37.
            m_titleProgressLabel.GetComponent<UILabel>().text = GetTitleUnlockPercent(m_data.Progress());
            m_titleNameLabel.GetComponent<UILabel>().text = LocalizationManager.Instance.GetTermTranslation(m_data.TitleName);
        }

        /// <summary>
        /// Unlocked current row: the medal icon from TitlePicURL and the name on the current-line
        /// background, with progress hidden.
        /// </summary>
        private void SetCurrentUnlockedState()
        {
            m_medalSprit.SetActive(true);

            m_bg_currentLineSprit.SetActive(true);
            m_bg_otherLineSprit.SetActive(false);
            m_bg_otherLineNoHeadSprit.SetActive(false);
            m_titleProgressLabel.SetActive(false);
            m_titleNameLabel.SetActive(true);
            m_percentLabel.SetActive(false);

            m_medalSprit.GetComponent<UISprite>().spriteName = MedalSystemUtil.GetIconName(m_data.TitlePicURL);
            m_titleNameLabel.GetComponent<UILabel>().text = LocalizationManager.Instance.GetTermTranslation(m_data.TitleName);
        }

        /// <summary>
        /// Locked other row: only the name on the other-line background; progress is shown only on
        /// the current row.
        /// </summary>
        private void SetOtherLockedState()
        {
            m_medalSprit.SetActive(false);

            m_bg_currentLineSprit.SetActive(false);
            m_bg_otherLineSprit.SetActive(true);
            m_bg_otherLineNoHeadSprit.SetActive(false);
            m_titleProgressLabel.SetActive(false);
            m_titleNameLabel.SetActive(true);
            m_percentLabel.SetActive(false);
            
            m_titleNameLabel.GetComponent<UILabel>().text = LocalizationManager.Instance.GetTermTranslation(m_data.TitleName);
        }

        /// <summary>
        /// Unlocked other row: the medal and name on the no-head background variant.
        /// </summary>
        private void SetOtherUnlockedState()
        {

            m_medalSprit.SetActive(true);

            m_bg_currentLineSprit.SetActive(false);
            m_bg_otherLineSprit.SetActive(false);
            m_bg_otherLineNoHeadSprit.SetActive(true);
            m_titleProgressLabel.SetActive(false);
            m_titleNameLabel.SetActive(true);
            m_percentLabel.SetActive(false);

            m_medalSprit.GetComponent<UISprite>().spriteName = MedalSystemUtil.GetIconName(m_data.TitlePicURL);
            m_titleNameLabel.GetComponent<UILabel>().text = LocalizationManager.Instance.GetTermTranslation(m_data.TitleName);
        }

        /// <summary>
        /// Truncates instead of rounding, so 0.999 gives 99 and 1.0 gives 100; no percent sign is
        /// added here.
        /// </summary>
        private string GetTitleUnlockPercent(float _progress)
        {
            string str = string.Empty;
            str = ((int)(_progress * 100.0F)).ToString();
            return str;
        }

        /// <summary>
        /// The panel shows only when _show is true and the title is a favourite; every other case
        /// hides it.
        /// </summary>
        private void ShowFavouriteState(bool _show)
        {
            if (_show)
            {
                if (m_data.IsFavourite)
                {
                    m_favouritePanel.SetActive(true);
                }
                else
                {
                    m_favouritePanel.SetActive(false);
                }
            }
            else
            {
                m_favouritePanel.SetActive(false);
            }
        }

        /// <summary>
        /// Does nothing when the title is already the favourite or is still locked.
        /// </summary>
        public void SetAsFavouriteTitle()
        {
            // Play animation logic
            if (!m_data.IsFavourite && m_data.Unlocked)
            {
                // StartCoroutine runs the coroutine up to its first yield, so the tweens are
                // already playing when the lines below run.
                StartCoroutine(PlaySetFavouriteAnimation());   

                TitleXPSystem.Instance.ResetFavoriteTitle(m_data);

                // Finds the manager by the full scene path with the (Clone) suffix that Unity
                // gives instantiated prefabs; if that object is absent, Find returns null and the
                // call throws.
                GameObject.Find("SpawnManager/MedalSystemManager(Clone)").GetComponent<MedalSystemManager>().ResetTitlesState();

                // This runs after ResetTitlesState, so this row's layout is the last one applied
                // in this method.
                SetStatus(TitleItem.EState.Current);

                GameObject.Find("SpawnManager/MedalSystemManager(Clone)").GetComponent<MedalSystemManager>().SetButtonContent(m_data);
            }

            
        }

        /// <summary>
        /// Switches the backgrounds at once. For a locked title, it also shows the progress, fades
        /// the amount container and applies the full SetStatus layout when the fade ends. For an
        /// unlocked title, it only sets backgrounds and never calls SetStatus.
        /// </summary>
        public void SetStatusWithAnimation(EState _state)
        {
            switch (_state)
            {
                case EState.Current:

                    m_bg_currentLineSprit.SetActive(true);
                    m_bg_otherLineNoHeadSprit.SetActive(false);
                    m_bg_otherLineSprit.SetActive(false);

                    // Hide & Show animation
                    if (!m_data.Unlocked)
                    {
                        m_bg_otherLineSprit.SetActive(true);
                        m_titleProgressLabel.SetActive(true);
                        m_percentLabel.SetActive(true);

                        m_titleProgressLabel.GetComponent<UILabel>().text = GetTitleUnlockPercent(m_data.Progress());

                        // The tween is rewound to factor 0 and fades from 0 to 1 over 0.2 seconds
                        // in real time, so it still plays when Time.timeScale is 0.
                        m_amountContainer.GetComponent<TweenAlpha>().tweenFactor = 0f;
                        m_amountContainer.GetComponent<TweenAlpha>().from = 0f;
                        m_amountContainer.GetComponent<TweenAlpha>().to = 1f;
                        m_amountContainer.GetComponent<TweenAlpha>().duration = 0.2f;
                        m_amountContainer.GetComponent<TweenAlpha>().ignoreTimeScale = true;

                        // onFinished is replaced on each call, so only the latest callback
                        // stays on the tween.
                        EventDelegate ed = new EventDelegate(SetStatusCurrent);
                        EventDelegate.Set(m_amountContainer.GetComponent<TweenAlpha>().onFinished, ed);
                        // Plays forward from the rewound factor; on finish, SetStatusCurrent
                        // applies the locked current layout.
                        m_amountContainer.GetComponent<TweenAlpha>().Play(true);
                        
                    }
                    else
                    {
                        m_bg_otherLineSprit.SetActive(true);
                    }

                    break;

                case EState.Other:

                    m_bg_currentLineSprit.SetActive(false);
                    m_bg_otherLineNoHeadSprit.SetActive(false);
                    m_bg_otherLineSprit.SetActive(false);

                    // Hide & Show animation
                    if (!m_data.Unlocked)
                    {
                        m_bg_otherLineSprit.SetActive(true);
                        m_titleProgressLabel.SetActive(true);
                        m_percentLabel.SetActive(true);
                        m_titleProgressLabel.GetComponent<UILabel>().text = GetTitleUnlockPercent(m_data.Progress());

                        // Same set-up as the Current branch, but fading from 1 to 0 and finishing
                        // into SetStatusOther.
                        m_amountContainer.GetComponent<TweenAlpha>().tweenFactor = 0f;
                        m_amountContainer.GetComponent<TweenAlpha>().from = 1f;
                        m_amountContainer.GetComponent<TweenAlpha>().to = 0f;
                        m_amountContainer.GetComponent<TweenAlpha>().duration = 0.2f;
                        m_amountContainer.GetComponent<TweenAlpha>().ignoreTimeScale = true;

                        EventDelegate ed = new EventDelegate(SetStatusOther);
                        EventDelegate.Set(m_amountContainer.GetComponent<TweenAlpha>().onFinished, ed);
                        m_amountContainer.GetComponent<TweenAlpha>().Play(true);

                        
                    }
                    else
                    {
                        m_bg_otherLineSprit.SetActive(true);
                    }

                    break;
            }
        }

        /// <summary>
        /// A parameterless wrapper, so it can serve as an EventDelegate target for the tween's
        /// onFinished.
        /// </summary>
        public void SetStatusOther()
        {
            SetStatus(EState.Other);
        }

        public void SetStatusCurrent()
        {
            SetStatus(EState.Current);
        }

        /// <summary>
        /// Rewinds and plays the description fade, its move and the heart scale together, then ends
        /// after one frame; each sprite must carry the matching tween component.
        /// </summary>
        private IEnumerator PlaySetFavouriteAnimation()
        {
            m_favouriteDescSprite.GetComponent<TweenAlpha>().tweenFactor = 0f;
            m_favouriteDescSprite.GetComponent<TweenAlpha>().Play(true);
            m_favouriteDescSprite.GetComponent<TweenPosition>().tweenFactor = 0f;
            m_favouriteDescSprite.GetComponent<TweenPosition>().Play(true);

            m_favouriteHeartSprite.GetComponent<TweenScale>().tweenFactor = 0f;
            m_favouriteHeartSprite.GetComponent<TweenScale>().Play(true);

            yield return null;
        }
    }
}
