/*
 * Defines a registered singleton that names the statistics the game tracks, as two enums: counters
 * kept across play and counters kept within one round. Two small classes sit alongside it as
 * condition holders, one for a single comparison of a stat against a target and one for a list of
 * such conditions joined by And or Or. The singleton itself only logs and registers with
 * RootScript on awake.
 */
using System.Collections.Generic;
using UnityEngine;
using Valdemex.Util;

namespace UNO.GamePlay
{
    public class StatsManager : SimpleSingleton<StatsManager>
    {
        #region public methods
        /// <summary>
        /// The tag is the key OnAwake passes to RootScript.Instance.Register.
        /// </summary>
        public StatsManager() { ClassNameTag = "StatsManager"; }
        #endregion

        #region override methods
        protected override void OnAwake()
        {
            // Info is inherited from SimpleSingleton and used here only to log the attach.
            Info("Attach StatsManager");
            RootScript.Instance.Register(ClassNameTag, this);
        }


        #endregion

        /// <summary>
        /// Each member has an explicit value, so adding or reordering members cannot shift the
        /// values of the others; any new member needs its own unused value.
        /// </summary>
        public enum Stats
        {
            /// <summary>
            /// The values run without gaps from 0 to 112, and some names appear nearly twice with
            /// different values, so a member has to be picked by value as well as by name.
            /// </summary>
            WinLocalRound = 0,
            WinOnlineRound = 1,
            WinLocalMatch = 2,
            WinOnlineMatch = 3,
            LostLocalRound = 4,
            LostOnlineRound = 5,
            LostLocalMatch = 6,
            LostOnlineMatch = 7,
            PlaySkipOnline = 8,
            PlayReverseOnline = 9,
            PlayDraw2Online = 10,
            CallUNOInOnlineRound = 11,
            UnlockClassicMission = 12,
            UnlockRabbidsTheme = 13,
            UnlockCrewTheme = 14,
            UpgradeXPLevel = 15,
            TP_CompleteUnoRound = 16,
            WinGame = 17,
            CallUNOOnline = 18,
            TP_SucessPlayJokerTimes = 19,
            ChallengeUNOSuccessOnline = 20,
            TP_WinTimesAtLeastThreeHouseRules = 21,
            TP_PlayActionCardsTimes = 22,
            TP_WinGamesAgainstThreeAI = 23,
            TP_ChangeColorTimes = 24,
            TP_WinJokerChallengeTimes = 25,
            TP_WinOnlineGames = 26,
            TP_WinGameWithScorePoint = 27,
            TP_UnlockAllOtherTrophies = 28,
            PC_TotalNumWinMatchs = 29,
            PC_TotalNumPlayIllegalDraw4 = 30,
            PC_TotalAllGameScore = 31,
            PlaySevenZeroOnlineMatch = 32,
            PlayStackingOnline = 33,
            PlayJumpInOnline = 34,
            PC_PlayDrawToMatchNum = 35,
            PC_PlayForcePlayNum = 36,
            PlayWildDraw4Online = 37,
            WinFirstOnlineRound = 38,
            LB_TotalWins = 39,
            LB_TotalScore = 40,
            TotalSuccessfuleBluffsAnyMode = 41,
            WinOnlineClassicMatch = 42,
            WinOnlineRoundWithAllHouseRule = 43,
            ChallengeDraw4SuccessOnline = 44,
            JumpInWithDraw4Online = 45,
            WinOnlineMatchWithAllHouseRule = 46,
            CompletePublicMatch = 47,
            PlaySkipToFriend = 48,
            PlayDraw2ToFriend = 49,
            PlayDraw4ToFriend = 50,
            Complete2V2OnlineMatch = 51,
            Win2V2OnlineMatch = 52,
            Win2V2OnlineRoundScoreMoreThan100 = 53,
            WinPrivateMatch = 54,
            CompleteMatchVideoChat = 55,
            WinMatchVideoChat = 56,
            BeatPlayerFromLvl20_30 = 57,
            BeatPlayerFromLvl30 = 58,
            WinOnlineMatchScoreMoreThan600 = 59,
            WinOnlineRoundWithDraw4 = 60,
            WinOnlineRoundWithDraw2 = 61,
            WinAllOnlineRound = 62,
            WinOnlineRoundWithWild = 63,
            WinOnlineRoundWithNumber = 64,
            WinOnlineRoundScoreMoreThan150 = 65,
            Draw20CardsOnceInOnline = 66,
            ConsecutiveDraw5CardsOnline = 67,
            DeckCardCountOnline = 68,
            HandCardCountAfterSwap = 69,
            Play3WildInOnlineRound = 70,
            PlayConsecutiveActionCardOnline = 71,
            WinDropInMatch = 72,
            UnlockRabbidTheme = 73,
            PlayLandMine = 74,
            PlayComingThrough = 75,
            PlayBlueYonder = 76,
            PlayPepperJuice = 77,
            UnlockCrewThem = 78,
            PlayLayOfLandOnline = 79,
            PlayOffBeatenPathOnline = 80,
            PlayDarkIceOnline = 81,
            PlayDefensiveDrivingOnline = 82,
            Uplay_CompleteMatch = 83,
            Uplay_WinInLocalClassicMatch = 84,
            Uplay_ForceOppDrawCardsNum = 85,
            Uplay_WinOnlineMatchWithAllThreeHouseRules = 86,
            CallUNO = 87,
            ChallengeUNOSuccess = 88,
            PlayJumpIn = 89,
            PlayStacking = 90,
            PlaySevenZero = 91,
            PlayWildDraw4 = 92,
            UplayXP_SwapHandsWithPlayer = 93,
            UplayXP_StackingDrawPenalty = 94,
            UplayXP_ReachLevel10InOnlineMatch = 95,
            UplayXP_UnlockAllClassicUNOMedalsOnline = 96,
            UplayXP_UnlockAllUNOMedals = 97,
            WinOnlineMatchWithScoreLimit500 = 98,
            WinOnlineMatchWithScoreLimit300 = 99,
            WinOnlineMatchWithScoreLimit200 = 100,
            PlaySwapHandOnline = 101,
            UnlockTrophy = 102,
            RoundScore = 103,
            UnlockMedal = 104,
            PlayWildInOnlineRound = 105,
            Call3UNOAndWinRound = 106,
            BeatPlayerUnderLvl20 = 107,
            UplayXP_ReachLevel50InOnlineMatch = 108,
            UplayXP_Win2v2Match15Times = 109,
            UplayXP_WinOnline2v2Match50Times = 110,
            UplayXP_SucessBluff10Times = 111,
            LB_TotalSuccessfuleBluffsOnline = 112,
            /// <summary>
            /// Invalid is set at 255, well apart from the real range, so it cannot collide with a
            /// stat added after 112.
            /// </summary>
            Invalid = 255
        };

        /// <summary>
        /// Kept separate from Stats, with its own values starting at 0, so a StatsInRound value and
        /// a Stats value with the same number refer to different counters.
        /// </summary>
        public enum StatsInRound
        {
            UnoCallsTimesInRound = 0,
            UnoForgotTimesInRound = 1,
            UnoChallengedTimesInRound = 2,
            CardsPlayedTimesInRound = 3,
            CardsDrawnTimesInRound = 4,
            JumpInsInRound = 5,
            TradesInRound = 6,
            HandsPassedInRound = 7,
            StackingTimesInRound = 8,
            /// <summary>
            /// Uses the same 255 marker for Invalid as Stats does.
            /// </summary>
            Invalid = 255
        };
    };

    /// <summary>
    /// Declared with no access modifier, so it is internal to this assembly, unlike the public
    /// StatsManager.
    /// </summary>
    class UnlockCondition
    {
        public enum OpCmp
        {
            eOP_Less,
            eOP_Equal,
            eOP_Greater
        };

        /// <summary>
        /// Names its stat with a plain string rather than a Stats value, so nothing ties it to the
        /// enum above at compile time.
        /// </summary>
        private string m_statsElement;
        /// <summary>
        /// The target is a float, so comparisons against it work on fractional values as well as
        /// counts.
        /// </summary>
        private float m_target;
        private OpCmp m_operator;

        public UnlockCondition()
        {

        }
        public bool Verify()
        {
            return false;
        }

    };

    /// <summary>
    /// Also internal; it holds a list of UnlockCondition together with one operator that applies to
    /// the whole list.
    /// </summary>
    class CompositCondition
    {
        public enum OpComposite
        {
            eOp_And,
            eOp_Or
        };
        /// <summary>
        /// The empty constructor leaves this list null until something assigns it.
        /// </summary>
        private List<UnlockCondition> m_conditions;
        private OpComposite m_operation;

        public CompositCondition()
        {

        }
    };
}
