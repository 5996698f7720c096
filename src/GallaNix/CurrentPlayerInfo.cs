/*
 * Turn indicator for a player. It labels itself "current" or "next" player from a localized term,
 * is visible only while a Player is assigned, and names its background sprite from the player's
 * deck position. Assigning Player copies the player's Def into the base view's m_playerDef and
 * then refreshes. With no player, the refresh deactivates the object.
 */
using UnityEngine;
using GallaNix.Localization;

namespace GallaNix
{
    public class CurrentPlayerInfo : PlaylinkPlayerInfoView
    {
        protected override void onStart()
        {
 	        base.onStart();

            // m_isCurrentPlayer is a public field, so its value at the time onStart runs decides
            // which term the tips label shows. A later change does not relabel it.
            if (m_isCurrentPlayer)
            {
                m_WhichPlayerTips.text = LocalizationManager.Instance.GetTermTranslation("UI_MOBILE_HUD_CURRENTPLAYER") + ":";
            }
            else
            {
                m_WhichPlayerTips.text = LocalizationManager.Instance.GetTermTranslation("UI_MOBILE_HUD_NEXTPLAYER") + ":";
            }
        }


        // 标志当前轮到谁出牌叻
        public UILabel m_WhichPlayerTips;

        private Player m_player = null;
        public Player Player
        {
            get
            {
                return m_player;
            }
            set
            {
                m_player = value;
                // A null player leaves the previous m_playerDef in place. Only the visibility
                // changes, in the refresh below.
                if (null != m_player)
                {
                    m_playerDef = m_player.Def;
                }
                RefreshCurrentPlayerInfo();
            }
        }

        public bool m_isCurrentPlayer = true;

        public void RefreshCurrentPlayerInfo()
        {
            if (null != m_player)
            {
                if (!gameObject.activeSelf)
                {
                    gameObject.SetActive(true);
                }
                refreshPlayerInfo();    
            }
            else
            {
                if (gameObject.activeSelf)
                {
                    gameObject.SetActive(false);
                }
            }
            
        }

        protected override string getColorSpriteName(Deck_Enum _position)
        {
            string colorSpriteName = string.Empty;
            if (m_isCurrentPlayer)
            {
                // The name is the prefix followed by the enum's integer value. For example, a
                // position whose value is 2 gives "ui_turn_bg_2".
                colorSpriteName = "ui_turn_bg_" + (int)_position;
            }
            else
            {
                colorSpriteName = "ui_turn_bg_" + (int)_position;
            }
            
            return colorSpriteName;
        }

        /// <summary>
        /// For Override
        /// </summary>
        protected override bool is2V2Mode()
        {
            return GameManager.GetInstance().Is2V2Mode;
        }
    }
}
