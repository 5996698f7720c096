/*
 * Info bar for the local main player. It hides itself for AI players or when no player def is set;
 * otherwise it shows and runs the base refresh. Its bar sprite is named from the deck position,
 * and setting IsOutTurn re-runs the color update.
 */
using UnityEngine;

namespace GallaNix
{
    public class MainPlayerInfo : PlaylinkPlayerInfoView
    {
        private bool m_isOutTurn = true;
        public bool IsOutTurn
        {
            get
            {
                return m_isOutTurn;
            }

            set
            {
                m_isOutTurn = value;
                updatePlayerColor();
            }
        }

        protected override void refreshPlayerInfo()
        {
            // The base refresh is routed through the visibility check below. That check calls the
            // base implementation directly, so it does not recurse.
            RefreshCurrentPlayerInfo();
        }
        public void RefreshCurrentPlayerInfo()
        {
            if (null != m_playerDef)
            {
                // AI players deactivate the bar and skip the base refresh entirely.
                if(m_playerDef.IsAIPlayer())
                {
                    gameObject.SetActive(false);
                    return;
                }
                if (!gameObject.activeSelf)
                {
                    gameObject.SetActive(true);
                }
                base.refreshPlayerInfo();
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
            if (m_isOutTurn)
            {
                // The prefix is followed by the enum's integer, so a position with value 1 gives
                // "main_player_info_bar_1".
                colorSpriteName = "main_player_info_bar_" + (int)_position;
            }
            else
            {
                colorSpriteName = "main_player_info_bar_" + (int)_position;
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
