/*
 * Shows a paged avatar picker that reuses a fixed set of slot objects to show 20 avatars a page at
 * a time. m_currentAvatarIndex is the saved avatar, marked with a Tick, and
 * m_currentChosenAvatarIndex is the pending pick, marked as Selected. Page turns, slot clicks,
 * Done and Close all arrive through the binder's onButtonClicked. Each page change goes through
 * updateChosenAvatar, which redraws the slots and then the turn buttons. Done sends the pending
 * absolute index to the context.
 */
using UIFramework;
using UnityEngine;

namespace GallaNix
{
    public class ChooseAvatarPopupView : PopupBaseView<ChooseAvatarPopupContext>
    {
        public GameObject m_CloseButton;
        public GameObject m_DoneButton;
        public UIButton m_TurnLeftButton;
        public UIButton m_TurnRightButton;
        /// <summary>
        /// Slot objects reused on every page; their count is the page size, and there must be at
        /// least one.
        /// </summary>
        public GameObject[] m_ChosenAvatars;

        private int m_currentAvatarIndex;
        private int m_currentChosenAvatarIndex;
        private int m_chosenAvatarIndexPage;
        /// <summary>
        /// Absolute avatar index of the first slot on the current page; slot clicks add this to the
        /// slot index.
        /// </summary>
        private int m_pageStartIndex;
        /// <summary>
        /// Exclusive end of the current page, clamped to the avatar count.
        /// </summary>
        private int m_pageEndIndex;

        private const int m_playlinkAvatarCount = 20;

        public override void InitView(eUIViewName _viewName, int _depth, eViewRenderCamera _renderCamera, AfterOpenViewHandler _openHandler, AfterCloseViewHandler _closeHandler, ButtonPressedHandler _btnPressedHandler)
        {
            base.InitView(_viewName, _depth, _renderCamera, _openHandler, _closeHandler, _btnPressedHandler);
            binder.Add<GameObject>("SelectedTarget", onButtonClicked);

            m_currentAvatarIndex = PlaylinkPlayerManager.GetMyAvatarIndex();
            // The pick starts at the saved avatar, so Done without a click keeps it.
            m_currentChosenAvatarIndex = m_currentAvatarIndex;

            updateChosenAvatar();
        }

        private void updateChosenAvatar()
        {
            updateCurrentPage();

            updateTurnPageBtn();
        }

        private int getTotalPages()
        {
            // Ceiling division, e.g. 6 slots: 20 / 6 = 3 with remainder 2, so 4 pages.
            return m_playlinkAvatarCount / m_ChosenAvatars.Length + (m_playlinkAvatarCount % m_ChosenAvatars.Length > 0 ? 1 : 0); 
        }

        private void updateCurrentPage()
        {
            if(m_chosenAvatarIndexPage >= getTotalPages())
            {
                m_chosenAvatarIndexPage = getTotalPages() - 1;
            }
            // A page below zero is reset to 0, and this call returns without redrawing the slots.
            if(m_chosenAvatarIndexPage < 0)
            {
                m_chosenAvatarIndexPage = 0;
                return;
            }
            // With 6 slots on page 3: start 18 and end 24, clamped to 20, so only slots 0 and 1
            // are filled.
            m_pageStartIndex = m_chosenAvatarIndexPage * m_ChosenAvatars.Length;
            m_pageEndIndex = m_pageStartIndex + m_ChosenAvatars.Length;
            if(m_pageEndIndex > m_playlinkAvatarCount)
            {
                m_pageEndIndex = m_playlinkAvatarCount;
            }

            // Every slot is hidden first, so unused trailing slots on the last page stay hidden.
            foreach(var avatar in m_ChosenAvatars)
            {
                avatar.SetActive(false);
            }

            for(int i = m_pageStartIndex; i < m_pageEndIndex; i++)
            {
                var avatar = m_ChosenAvatars[i - m_pageStartIndex];
                avatar.SetActive(true);
                var trans = avatar.transform;
                trans.Find("Normal").GetComponent<UISprite>().spriteName = "playlink_icon_" + i;
                // Selected and Tick are tracked separately, so the pending pick and the saved
                // avatar can be on different pages.
                if (i == m_currentChosenAvatarIndex)
                {
                    var go = trans.Find("Selected").gameObject;
                    go.SetActive(true);
                }
                else
                {
                    var go = trans.Find("Selected").gameObject;
                    go.SetActive(false);
                }

                if(i == m_currentAvatarIndex)
                {
                    var go = trans.Find("Tick").gameObject;
                    go.SetActive(true);
                }
                else
                {
                    var go = trans.Find("Tick").gameObject;
                    go.SetActive(false);
                }
            }
        }

        private void turnLeft()
        {
            if(isCanTurnLeft())
            {
                m_chosenAvatarIndexPage--;
                updateChosenAvatar();
            }
        }

        private void turnRight()
        {
            if(isCanTurnRight())
            {
                m_chosenAvatarIndexPage++;
                updateChosenAvatar();
            }
        }

        private void updateTurnPageBtn()
        {
            bool canTurnLeft = isCanTurnLeft();
            bool canTurnRight = isCanTurnRight();

            // Each button ends up enabled exactly when turning in its direction is possible.
            m_TurnLeftButton.isEnabled = !canTurnLeft;
            m_TurnLeftButton.isEnabled = canTurnLeft;
            m_TurnRightButton.isEnabled = !canTurnRight;
            m_TurnRightButton.isEnabled = canTurnRight;
        }

        private bool isCanTurnLeft()
        {
            if(m_chosenAvatarIndexPage <= 0)
            {
                return false;
            }
            return true;
        }

        private bool isCanTurnRight()
        {
            if(m_chosenAvatarIndexPage >= getTotalPages() - 1)
            {
                return false;
            }
            return true;
        }

        private void onButtonClicked(GameObject _oldValue, GameObject _newValue)
        {
            if(null != _newValue)
            {
                if (_newValue == m_DoneButton)
                {
                    ChooseAvatarPopupContext popupContext = BingdingContext as ChooseAvatarPopupContext;
                    if (null != popupContext)
                    {
                        // The pending pick is sent as an absolute index across all pages.
                        popupContext.onUpdateAvatar(m_currentChosenAvatarIndex, true);
                    }
                }
                else if(_newValue == m_CloseButton)
                {
                    ChooseAvatarPopupContext popupContext = BingdingContext as ChooseAvatarPopupContext;
                    if (null != popupContext)
                    {
                        popupContext.onClickBack();
                    }
                }
                else if(_newValue == m_TurnLeftButton.gameObject)
                {
                    turnLeft();
                }
                else if(_newValue == m_TurnRightButton.gameObject)
                {
                    turnRight();
                }
                else
                {
                    // A slot click clears Selected on all slots, marks the clicked one and
                    // converts it to an absolute index, e.g. slot 2 on page 1 with 6 slots gives
                    // 8; the Tick is left unchanged.
                    for(int i = 0; i < m_ChosenAvatars.Length; i++)
                    {
                        if (m_ChosenAvatars[i] == _newValue)
                        {
                            // refresh
                            foreach (var avatar in m_ChosenAvatars)
                            {
                                var go = avatar.transform.Find("Selected").gameObject;
                                go.SetActive(false);
                            }
                            var selectedGO = m_ChosenAvatars[i].transform.Find("Selected").gameObject;
                            selectedGO.SetActive(true);
                            m_currentChosenAvatarIndex = m_pageStartIndex + i;
                            break;
                        }
                    }
                }
                
            }
            
        }

        protected override void showWithAni()
        {
            showWithAni(this.transform.Find("Background").transform);
        }
    }
}
