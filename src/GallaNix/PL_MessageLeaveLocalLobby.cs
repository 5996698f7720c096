/*
 * Serializable message naming the player who left and the lobby's player list. Both are stored as
 * passed, and the implicit base() keeps CurrentSyn at -1.
 */
namespace GallaNix
{
    using System;
    using System.Collections.Generic;
    using UNO;

    [Serializable]
    public class PL_MessageLeaveLocalLobby : PL_MessageBase
    {
        public LocalMultiPlayerInfo LeavePlayer;
        public List<LocalMultiPlayerInfo> PlayersInLocalLobby;
        public PL_MessageLeaveLocalLobby(List<LocalMultiPlayerInfo> _currentAllPlayers, LocalMultiPlayerInfo _leavePlayer)
        {
            LeavePlayer = _leavePlayer;
            PlayersInLocalLobby = _currentAllPlayers;
        }
    }
}
