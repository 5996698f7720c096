/*
 * Serializable snapshot for joining a local lobby: whether the host is in it, the lobby's players,
 * match options, theme and card choice, house-rule values and a start countdown. With only the
 * implicit constructor, base() leaves CurrentSyn at -1.
 */
namespace GallaNix
{
    using System;
    using System.Collections.Generic;
    using UNO;

    [Serializable]
    public class PL_MessageJoinLocalLobby : PL_MessageBase
    {
        public Boolean IsHostInLocalLobby;
        public List<LocalMultiPlayerInfo> PlayersInLocalLobby;
        //host info and match setup
        public Boolean IsCollaborate;
        public Boolean IsJumpInLock = true;
        public Boolean IsCanShowCardHint;
        public Byte CurrentTheme;
        public Byte CurrentThemeCardIdx;
        //house rule data
        public Int32 CurrentScoreLimitData = -1;
        public Int32 CurrentStackingData = -1;
        public Int32 CurrentSevenZeroData = -1;
        public Int32 CurrentJumpInData = -1;
        public Int32 CurrentForcePlayData = -1;
        public Int32 CurrentWildDraw4Data = -1;
        public Int32 CurrentDraw2MatchData = -1;
        //countdown timer of starting a match
        public Int32 CountDownTimer = -1;
    }
}
