/*
 * Enumerates the lookup-TV states, with eNone as zero and later members counting up by one.
 */
using UnityEngine;

namespace GallaNix
{
    public enum LOOKUP_TV_TYPE
    {
        eNone = 0,
        eNormal,
        eEndOfRound,
        eWaitingHost,
        eWaitingHostFinishOnlineGame,
        eOpenNews,
        eOpenLeaderboard,
        eOpenCredits,
        eContinue,
        eNormalWithController,
        /// <summary>
        /// Set to 10, so it directly follows eNormalWithController at 9 with no gap.
        /// </summary>
        Unknown = 10
    }
}
