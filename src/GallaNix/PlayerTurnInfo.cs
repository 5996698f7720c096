/*
 * Feeds the current and next player to two CurrentPlayerInfo widgets. RefreshPlayerInfo with two
 * players always updates the current one. The next player is shown only when the current one is
 * the main player, and is cleared otherwise. The parameterless overload pushes the stored players
 * again, for when the HUD opens.
 */
using UnityEngine;
using Valdemex;
using DG.Tweening;
using UNO;

namespace GallaNix
{
    public class PlayerTurnInfo : MonoBehaviour
    {
        public CurrentPlayerInfo m_CurrentPlayerInfo;
        public CurrentPlayerInfo m_NextPlayerInfo;
        private Player m_currentPlayer;
        private Player m_nextPlayer;
        public Transform m_CurrentPlayerInfoTransform = null;
        public Transform m_NextPlayerInfoTransform = null;

        public void RefreshPlayerInfo(Player _currentPlayer, Player _nextPlayer)
        {
            this.m_currentPlayer = _currentPlayer;
            this.refreshCurrentPlayerInfo();
            // _currentPlayer must not be null. A null _nextPlayer, or one at the same Position as
            // the stored one, leaves the next-player widget as it was, so repeating a call with
            // the same seat does not reassign it.
            if (_currentPlayer.IsMainPlayer)
            {
                if (null != _nextPlayer)
                {
                    if (null == this.m_nextPlayer || this.m_nextPlayer.Position != _nextPlayer.Position)
                    {
                        this.m_nextPlayer = _nextPlayer;
                        this.refreshNextPlayerInfo();
                    }
                }
            }
            else
            {
                this.m_nextPlayer = null;
                this.refreshNextPlayerInfo();
            }
        }

        /// <summary>
        /// refresh info when open hud
        /// </summary>
        public void RefreshPlayerInfo()
        {
            this.refreshCurrentPlayerInfo();
            this.refreshNextPlayerInfo();
        }

        private void refreshCurrentPlayerInfo()
        {
            m_CurrentPlayerInfo.Player = this.m_currentPlayer;
        }

        private void refreshNextPlayerInfo()
        {
            m_NextPlayerInfo.Player = this.m_nextPlayer;
        }
    }
}
