using System;

namespace GallaNix
{
    /// <summary>
    /// Message ids of the look-up-to-TV pages and the wild colour result, by their MessageId
    /// numbers (the one numbering phone and console share).
    /// </summary>
    public static class EMessageID
    {
        public const UInt16 LOOKUPTV_OPEN_NEWSPAGE_FINISHED = (UInt16)MessageId.SyncConsoleOpenNewsPageFinished;
        public const UInt16 LOOKUPTV_OPEN_LEADERBOARD_FINISHED = (UInt16)MessageId.SyncConsoleOpenLeaderboardFinished;
        public const UInt16 LOOKUPTV_OPEN_CREDITSPAGE_FINISHED = (UInt16)MessageId.SyncConsoleOpenCreditsFinished;
        /// <summary>
        /// The leaderboard operation: the phone sends it to close the leaderboard, and the console
        /// sends it when the leaderboard was closed there.
        /// </summary>
        public const UInt16 LOOKUPTV_CLOSE_LEADERBOARD_FINISHED = (UInt16)MessageId.SyncLeaderboardOperation;
        public const UInt16 CHOOSE_WILD_RESULT = (UInt16)MessageId.InGame_ConsoleSend_ChooseWildResult;
    }
}
