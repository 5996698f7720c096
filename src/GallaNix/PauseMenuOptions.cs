/*
 * Controls the pause menu's option buttons. Initialize reads host status from MenuPlayLinkWrapper
 * and shows each touch item's Normal or Disabled child depending on whether this client paused the
 * game. Non-hosts always see the options button in its disabled look, and either the online or the
 * local option group is hidden. OnClick turns the touched object's name into an eOptionType and
 * passes it to PauseMenuController.Instance.
 */
using UnityEngine;
using Valdemex.Util;

namespace GallaNix
{
    public class PauseMenuOptions : MonoBehaviour
    {
        public GameObject LocalOptions;
        public GameObject OnlineOptions;
        public GameObject PauseOptionsButton;
        private bool m_isHostPlayer = false;
        private bool m_isTouchEnabled = true;

        public bool IsHostPlayer
        {
            get { return m_isHostPlayer; }
        }

        public bool IsTouchEnabled
        {
            set
            {
                m_isTouchEnabled = value;
                // Passing true also finds inactive children, so hidden buttons change state as
                // well.
                UIButton[] buttons = transform.GetComponentsInChildren<UIButton>(true);
                foreach (UIButton _button in buttons)
                {
                    _button.isEnabled = value;
                }
            }
        }

        public void Initialize(bool _isOnline, bool _isPausedPlayer)
        {
            initIsHostPlayer();
            GameTouchAction[] items = transform.GetComponentsInChildren<GameTouchAction>(true);
            foreach (GameTouchAction item in items)
            {
                setButtonEnabled(item.transform, _isPausedPlayer);
                // Changes only the look; OnClick separately ignores the options button for
                // non-hosts.
                if (item.gameObject == PauseOptionsButton && !m_isHostPlayer)
                {
                    setButtonEnabled(item.transform, false);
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
        /// Each item must have children named Normal and Disabled; if one is missing, Find returns
        /// null and accessing gameObject throws.
        /// </summary>
        private void setButtonEnabled(Transform _transform, bool _enabled)
        {
            _transform.Find("Normal").gameObject.SetActive(_enabled);
            _transform.Find("Disabled").gameObject.SetActive(!_enabled);
        }


        public void OnClick(GameTouchAction _touchAction)
        {
            // Names that are not listed keep this default and act as resume.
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
            }
            PauseMenuController.Instance.OnClickOptionBtn(_optionType);
        }
    }
}
