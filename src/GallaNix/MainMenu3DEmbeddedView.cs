/*
 * Mirrors the bound fields of MainMenu3DEmbeddedContext onto the screen and passes touches back to
 * it. InitView registers one handler per bound property, and each handler runs when that value
 * changes. OnCommonBtnsContentChanged rebuilds the bottom buttons and records each button's type
 * in m_commonBtns. When a touch sets SelectedTarget, getButtonType reads that same map to work out
 * which button was touched, and the context's ProcessInput receives the result.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UIFramework;
using Valdemex.Util;
using GallaNix.Localization;

namespace GallaNix
{
    /// <summary>
    /// Shows what MainMenu3DEmbeddedContext holds: the Back button, the bottom buttons built from
    /// the common button prefab, the waiting circle and the look-up-to-TV panel. It tells the
    /// context which button a touched object is.
    /// </summary>
    public class MainMenu3DEmbeddedView : BaseView<MainMenu3DEmbeddedContext>
    {
        private const string CommonBtnPrefabPath = "Prefabs/UI/MainMenu/MainMenuCommonBtn";

        public GameObject m_BackBtn;
        public UIGrid m_CommonBtnGrid;
        public GameObject m_WaitingCircle;
        public LookUpToTV m_LookUpToTV;

        private Dictionary<GameObject, MainMenu3DEmbeddedContext.eMainMenuButtonType> m_commonBtns = new Dictionary<GameObject, MainMenu3DEmbeddedContext.eMainMenuButtonType>();

        public override void InitView(eUIViewName _viewName, int _depth, eViewRenderCamera _renderCamera, AfterOpenViewHandler _openHandler, AfterCloseViewHandler _closeHandler, ButtonPressedHandler _btnPressedHandler)
        {
            base.InitView(_viewName, _depth, _renderCamera, _openHandler, _closeHandler, _btnPressedHandler);

            // The handlers are registered after base.InitView, and they run only when the bound
            // value changes.
            binder.Add<GameObject>("SelectedTarget", OnTargetClicked);
            binder.Add<string>("CommonBtnsContent", OnCommonBtnsContentChanged);
            binder.Add<bool>("IsBackBtnShown", OnBackBtnShownChanged);
            binder.Add<MainMenu3DEmbeddedContext.eSyncPromptInfoType>("WaitingPrompt", OnWaitingPromptChanged);
            binder.Add<LOOKUP_TV_TYPE>("LookUpToTVType", OnLookUpToTVTypeChanged);

            // The Back button and the waiting circle start hidden until the context's values turn
            // them on.
            m_BackBtn.SetActive(false);
            m_WaitingCircle.SetActive(false);
        }

        private void OnTargetClicked(GameObject _oldValue, GameObject _newValue)
        {
            if (null != _newValue)
            {
                // A touch with no context of the expected type is dropped, as is a null target.
                MainMenu3DEmbeddedContext context = BingdingContext as MainMenu3DEmbeddedContext;
                if (null != context)
                {
                    context.ProcessInput(_newValue, getButtonType(_newValue, context));
                }
            }
        }

        /// <summary>
        /// None for anything that is not one of this view's buttons.
        /// </summary>
        private MainMenu3DEmbeddedContext.eMainMenuButtonType getButtonType(GameObject _target, MainMenu3DEmbeddedContext _context)
        {
            if (_target == m_BackBtn)
            {
                // The Back object reports Cancel instead of Back while the context's
                // IsBackAsCancel is set.
                return _context.IsBackAsCancel ? MainMenu3DEmbeddedContext.eMainMenuButtonType.Cancel : MainMenu3DEmbeddedContext.eMainMenuButtonType.Back;
            }

            MainMenu3DEmbeddedContext.eMainMenuButtonType type;
            // Only buttons from the latest content string are in the map; anything else, including
            // destroyed old buttons, falls through to None.
            if (m_commonBtns.TryGetValue(_target, out type))
            {
                return type;
            }
            return MainMenu3DEmbeddedContext.eMainMenuButtonType.None;
        }

        /// <summary>
        /// The old buttons are switched off before they are destroyed so the grid lays out only the
        /// new ones. Entries without a ':' are skipped.
        /// </summary>
        private void OnCommonBtnsContentChanged(string _oldValue, string _newValue)
        {
            // The map is cleared only after the loop, so the key collection is not changed while
            // it is being enumerated.
            foreach (GameObject button in m_commonBtns.Keys)
            {
                button.SetActive(false);
                Destroy(button);
            }
            m_commonBtns.Clear();

            if (!string.IsNullOrEmpty(_newValue))
            {
                GameObject buttonPrefab = SimpleSingleton<PreloadSystem>.Instance.GetPrefab(CommonBtnPrefabPath);
                // For example, "Next:menu_next; Back" gives one Next button whose label is the
                // translation of "menu_next"; " Back" has no ':' and is skipped.
                string[] entries = _newValue.Split(';');
                // Without the prefab no buttons are built, but the grid is still repositioned,
                // which leaves it empty.
                for (int i = 0; i < entries.Length && buttonPrefab != null; ++i)
                {
                    // In an entry with extra colons, such as "A:B:C", only the first two parts are
                    // used.
                    string[] entry = entries[i].Split(':');
                    if (entry.Length < 2)
                    {
                        continue;
                    }

                    // A type the menu does not know (e.g. "Unknown") makes a prompt that only shows.
                    MainMenu3DEmbeddedContext.eMainMenuButtonType type;
                    // Enum.TryParse is case-sensitive here, so "next" becomes None and not Next.
                    if (!Enum.TryParse(entry[0].Trim(), out type))
                    {
                        type = MainMenu3DEmbeddedContext.eMainMenuButtonType.None;
                    }

                    GameObject button = Instantiate(buttonPrefab);
                    // The object is named after the type text as written, even when that text did
                    // not parse.
                    button.name = entry[0].Trim();
                    button.transform.SetParent(m_CommonBtnGrid.transform, false);
                    UILabel label = button.GetComponentInChildren<UILabel>();
                    if (label != null)
                    {
                        label.text = LocalizationManager.Instance.GetTermTranslation(entry[1].Trim());
                    }

                    TouchAction[] touchActions = button.GetComponentsInChildren<TouchAction>();
                    for (int j = 0; j < touchActions.Length; ++j)
                    {
                        // This makes touches on the new button report to this view, so that they
                        // reach OnTargetClicked.
                        touchActions[j].SetCurrentView(this);
                    }
                    // Every button is a fresh instance, so Add never meets a key that is already
                    // in the map.
                    m_commonBtns.Add(button, type);
                }
            }

            m_CommonBtnGrid.Reposition();
        }

        private void OnBackBtnShownChanged(bool _oldValue, bool _newValue)
        {
            m_BackBtn.SetActive(_newValue);
        }

        private void OnWaitingPromptChanged(MainMenu3DEmbeddedContext.eSyncPromptInfoType _oldValue, MainMenu3DEmbeddedContext.eSyncPromptInfoType _newValue)
        {
            // Every prompt type other than BottomRightWaitingCircle hides the circle.
            m_WaitingCircle.SetActive(_newValue == MainMenu3DEmbeddedContext.eSyncPromptInfoType.BottomRightWaitingCircle);
        }

        private void OnLookUpToTVTypeChanged(LOOKUP_TV_TYPE _oldValue, LOOKUP_TV_TYPE _newValue)
        {
            // eNone hides the panel; any other value is passed through to Show as it is.
            if (_newValue == LOOKUP_TV_TYPE.eNone)
            {
                m_LookUpToTV.Hide();
            }
            else
            {
                m_LookUpToTV.Show(_newValue);
            }
        }
    }
}
