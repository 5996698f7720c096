/*
 * Drives a pause options panel. Initialize records whether the local player hosts. It shows every
 * touch button as disabled unless this player is the one who paused, always disables the options
 * button for players who are not the host, and keeps only the local or the online option group
 * visible. Clicks are mapped by object name to an option type and forwarded to
 * PauseMenuController.Instance.
 */
using UnityEngine;
using GallaNix.Localization;
using UIFramework;
using Valdemex.Util;
using Valdemex.Components;

namespace GallaNix
{    
    public class PauseMenuOptionsNew : MonoBehaviour
    {
        public GameObject LocalOptions;
        
        public GameObject OnlineOptions;

        public GameObject PauseOptionsButton;

        private bool m_isHostPlayer;
        public bool IsHostPlayer
        {
            get
            {
                return m_isHostPlayer;
            }
        }

        /// <summary>
        /// Write-only. Besides storing the flag, it sets every UIButton under this object, inactive
        /// ones included, to the same state.
        /// </summary>
        private bool m_isTouchEnabled = true;
        public bool IsTouchEnabled
        {
            set
            {
                m_isTouchEnabled = value;

                UIButton[] _uibtns = transform.GetComponentsInChildren<UIButton>(true);

                foreach (UIButton _uibtn in _uibtns)
                {
                    _uibtn.isEnabled = value;
                }
            }
        }

        /// <summary>
        /// initIsHostPlayer must run first, because the options button check reads m_isHostPlayer.
        /// Example: a player who paused but is not the host sees all buttons as normal except
        /// PauseOptions, which is set to normal and then switched to disabled.
        /// </summary>
        public void Initialize(bool _isOnline, bool _isPausedPlayer)
        {
            initIsHostPlayer();

            GameTouchAction[] _gameTouchActions = transform.GetComponentsInChildren<GameTouchAction>(true);

            foreach(GameTouchAction _gameTouchAction in _gameTouchActions)
            {
                setButtonEnabled(_gameTouchAction.transform, _isPausedPlayer);

                if (_gameTouchAction.gameObject == PauseOptionsButton && !m_isHostPlayer)
                {
                    setButtonEnabled(_gameTouchAction.transform, false);
                }
            }

            if (!_isOnline)
            {
                OnlineOptions.SetActive(false);
            }
            else
            {
                LocalOptions.SetActive(false);
            }
        }

        private void initIsHostPlayer()
        {
            m_isHostPlayer = SimpleSingleton<MenuPlayLinkWrapper>.Instance.IsHostPlayer();
        }

        /// <summary>
        /// Expects both Normal and Disabled children; exactly one of them ends up active.
        /// </summary>
        private void setButtonEnabled(Transform _transform, bool _enabled)
        {
            _transform.Find("Normal").gameObject.SetActive(_enabled);
            _transform.Find("Disabled").gameObject.SetActive(!_enabled);
        }

        /// <summary>
        /// Unmatched names keep the default resume type, so any unknown button resumes. A
        /// PauseOptions click from a player who is not the host returns without forwarding
        /// anything.
        /// </summary>
        public void OnClick(GameTouchAction _touchAction)
        {
            PauseMenuController.eOptionType _optionType = PauseMenuController.eOptionType.resume;

            switch (_touchAction.gameObject.name)
            {
                case "PauseResume":
                    _optionType = PauseMenuController.eOptionType.resume;
                    break;
                case "PauseOptions":
                    if (!IsHostPlayer)
                    {
                        return;
                    }
                    _optionType = PauseMenuController.eOptionType.options;
                    break;
                case "OptionRestart":
                    _optionType = PauseMenuController.eOptionType.restart;
                    break;
                case "OptionQuit":
                    _optionType = PauseMenuController.eOptionType.quit;
                    break;
                case "OptionEnd":
                    _optionType = PauseMenuController.eOptionType.endMatch;
                    break;
                default:
                    break;
            }
            PauseMenuController.Instance.OnClickOptionBtn(_optionType);
        }
    }
}
