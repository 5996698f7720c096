/*
 * Shows one player's name, color sprite, 2v2 team flag, portrait and ready icon from a PlayerDef.
 * Setting PlayerDef redraws everything, and setting Is2V2Mode redraws only the color and flag.
 * Start subscribes to player-info and ready-status events, and OnDestroy removes both. The
 * handlers ignore events for any other PlayerUid. Subclasses can change behavior through onStart,
 * the refresh methods, getColorSpriteName and is2V2Mode.
 */
using UnityEngine;

namespace GallaNix
{
    public class PlaylinkPlayerInfoView : MonoBehaviour
    {
        public UILabel m_PlayerName;
        public PlayerPortrait m_PlayerPortrait;
        public GameObject m_PlayerColor;
        public string m_PlayerColorName; //颜色图片统一命名

        public GameObject m_BlueFlag; //2V2模式使用
        public GameObject m_YellowFlag; //2V2模式使用
        public GameObject m_ReadyIcon; //Playlink玩家准备图标


        /// <summary>
        /// Stays null until PlayerDef is set; most update methods do nothing while it is null.
        /// </summary>
        protected PlayerDef m_playerDef;

        private bool m_is2V2Mode;
        /// <summary>
        /// When true and the game is online, the name comes straight from PlayerDef rather than
        /// from the playlink player info.
        /// </summary>
        public bool UseForOnline = true;

        public PlayerDef PlayerDef
        {
            set
            {
                // Setting null only stores it; the labels and icons already shown are not cleared.
                m_playerDef = value;

                if (m_playerDef != null)
                {
                    refreshPlayerInfo();
                    updatePlayerReadyStatus();
                }
            }
        }

        public bool Is2V2Mode
        {
            set
            {
                // Stored even with no PlayerDef, so the next refresh uses it.
                m_is2V2Mode = value;

                if (m_playerDef != null)
                {
                    updatePlayerColor();
                    updatePlayerFlag();
                }
            }
        }

        void Start()
        {
            // The subclass hook runs before the event subscriptions.
            onStart();

            // Each subscription here is removed in OnDestroy using the same event type and
            // handler.
            Valdemex.Util.SimpleSingleton<Valdemex.Components.EventManager>.Instance.Subscribe(new Valdemex.Components.PlayerInfoChangedEvent(), onPlayerInfoChangedHandler);
            Valdemex.Util.SimpleSingleton<Valdemex.Components.EventManager>.Instance.Subscribe(new Valdemex.Components.PlaylinkReadyStatusChangedEvent(), onPlayerReadyStatusChanged);
        }

        void OnDestroy()
        {
            Valdemex.Util.SimpleSingleton<Valdemex.Components.EventManager>.Instance.Unsubscribe(new Valdemex.Components.PlayerInfoChangedEvent(), onPlayerInfoChangedHandler);
            Valdemex.Util.SimpleSingleton<Valdemex.Components.EventManager>.Instance.Unsubscribe(new Valdemex.Components.PlaylinkReadyStatusChangedEvent(), onPlayerReadyStatusChanged);
        }

        private void onPlayerInfoChangedHandler(Valdemex.Components.EventBase _evt)
        {
            if (m_playerDef != null)
            {
                Valdemex.Components.PlayerInfoChangedEvent evt = _evt as Valdemex.Components.PlayerInfoChangedEvent;

                // Only events for this view's player are handled, and the portrait is not redrawn
                // on an info change.
                if (evt != null && evt.PlayerUid == m_playerDef.PlayerUid)
                {
                    refreshPlayerInfoWithoutPortrait();
                }
            }
        }

        virtual protected void onStart() { }

        virtual protected void refreshPlayerInfoWithoutPortrait()
        {
            updateName();

            updatePlayerColor();

            updatePlayerFlag();
        }

        virtual protected void refreshPlayerInfo()
        {
            refreshPlayerInfoWithoutPortrait();

            if (null != m_PlayerPortrait)
            {
                m_PlayerPortrait.RefreshPlayerPortrait(m_playerDef);
            }
        }

        /// <summary>
        /// Name source: AI players get a localized term, online players with UseForOnline get the
        /// raw name, and others get the name from their playlink info. The result is empty if that
        /// info is missing.
        /// </summary>
        protected string getPlayerName()
        {
            string name = string.Empty;
            if (m_playerDef != null)
            {
                if (m_playerDef.IsAIPlayer())
                {
                    name = GallaNix.Localization.LocalizationManager.Instance.GetTermTranslation(m_playerDef.PlayerActualName);
                }
                else if(GameSetting.IsOnline() && UseForOnline)
                {
                    name = m_playerDef.PlayerActualName;
                }
                else
                {
                    PlaylinkPlayerInfo playerInfo = Valdemex.Util.SimpleSingleton<GallaNix.PlaylinkPlayerManager>.Instance.GetPlaylinkPlayerInfo(m_playerDef.PlayerUid);
                    if (playerInfo != null)
                    {
                        name = playerInfo.GetActualName();
                    }
                }
            }
            return name;
        }
        private void updateName()
        {
            if (m_playerDef != null)
            {
                setPlayerName(getPlayerName());
            }
        }

        private void setPlayerName(string _playerName)
        {
            if (null != m_PlayerName)
            {
                m_PlayerName.text = _playerName;
            }
        }

        private void setAIName(string _playerName)
        {
            if (null != m_PlayerName)
            {
                m_PlayerName.text = GallaNix.Localization.LocalizationManager.Instance.GetTermTranslation(_playerName);
            }
        }

        protected void updatePlayerColor()
        {
            if (m_playerDef != null)
            {
                changePlayerColor(getPlayerPosition());
            }
        }

        protected void changePlayerColor(Deck_Enum _position)
        {
            if (null != m_PlayerColor)
            {
                UISprite sprite = m_PlayerColor.GetComponent<UISprite>();
                sprite.spriteName = getColorSpriteName(_position);
            }
        }

        virtual protected string getColorSpriteName(Deck_Enum _position)
        {
            // The numeric enum value is appended, e.g. a position whose value is 2 gives
            // m_PlayerColorName + "2".
            return m_PlayerColorName + (int)_position;
        }

        private Deck_Enum getPlayerPosition()
        {
            // In 2v2, top and bottom collapse to bottom and every other position to left, so
            // teammates share a color; with no PlayerDef the result is bottom.
            Deck_Enum position = Deck_Enum.bottom;

            if (m_playerDef != null)
            {
                if(is2V2Mode())
                {
                    if(m_playerDef.Position == Deck_Enum.top || m_playerDef.Position == Deck_Enum.bottom)
                    {
                        position = Deck_Enum.bottom;
                    }
                    else
                    {
                        position = Deck_Enum.left;
                    } 
                }
                else
                {
                    position = m_playerDef.Position;
                }
            }

            return position;
        }

        protected void updatePlayerFlag()
        {
            if (m_playerDef != null)
            {
                changePlayerFlag(m_playerDef.Position, m_playerDef.TeamIndex);
            }
        }

        protected void changePlayerFlag(Deck_Enum _position, int team)
        {
            if (null != m_YellowFlag && null != m_BlueFlag)
            {
                // During a match, when a GameManager instance exists, team index 0 shows yellow
                // and any other index blue; otherwise the seat position decides.
                if (is2V2Mode())
                {
                    if (GallaNix.GameManager.GetInstance() != null)
                    {
                        if (team == 0)
                        {
                            m_YellowFlag.SetActive(true);
                            m_BlueFlag.SetActive(false);
                        }
                        else 
                        { 
                            m_YellowFlag.SetActive(false);
                            m_BlueFlag.SetActive(true); 
                        }
                    }
                    else
                    {
                        switch (_position)
                        {
                            case Deck_Enum.top:
                            case Deck_Enum.bottom:
                                m_YellowFlag.SetActive(true);
                                m_BlueFlag.SetActive(false);
                                break;
                            case Deck_Enum.left:
                            case Deck_Enum.right:
                                m_YellowFlag.SetActive(false);
                                m_BlueFlag.SetActive(true);
                                break;
                            default:
                                m_YellowFlag.SetActive(false);
                                m_BlueFlag.SetActive(false);
                                break;
                        }
                    }
                }
                else
                {
                    m_YellowFlag.SetActive(false);
                    m_BlueFlag.SetActive(false);
                }
            }
        }

        virtual protected bool is2V2Mode()
        {
            return m_is2V2Mode;
        }

        /// <summary>
        /// Turning the view on redraws everything, including the portrait; turning it off leaves
        /// the display as it is.
        /// </summary>
        public void SetActive(bool _active)
        {
            this.gameObject.SetActive(_active);
            if (_active)
            {
                refreshPlayerInfo();
            }
        }

        private void onPlayerReadyStatusChanged(Valdemex.Components.EventBase _evt)
        {
            if (m_playerDef != null)
            {
                Valdemex.Components.PlaylinkReadyStatusChangedEvent evt = _evt as Valdemex.Components.PlaylinkReadyStatusChangedEvent;
                if (evt != null && evt.PlayerUid == m_playerDef.PlayerUid)
                {
                    updatePlayerReadyStatus();
                }
            }
        }

        /// <summary>
        /// Both callers check m_playerDef for null before calling this method.
        /// </summary>
        private void updatePlayerReadyStatus()
        {
            if (null != m_ReadyIcon)
            {
                if (Valdemex.Util.SimpleSingleton<PlaylinkPlayerManager>.Instance.PlayerIsReady(m_playerDef.PlayerUid))
                {
                    m_ReadyIcon.SetActive(true);
                }
                else
                {
                    m_ReadyIcon.SetActive(false);
                }
            }
        }
    }
}
