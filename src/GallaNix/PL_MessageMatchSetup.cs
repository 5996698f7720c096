/*
 * Serializable match-setup state: collaborate, jump-in lock and card-hint flags, seven house-rule
 * values, the selected house-rule index, a tip name, and the selected theme and theme card.
 * Defaults are -1 for the house-rule fields, true for IsJumpInLock, empty for the tip and 0 for
 * the theme bytes.
 */
using System;

namespace GallaNix
{
    [Serializable]
    public class PL_MessageMatchSetup : PL_MessageBase
    {
        //previous game info
        public Boolean IsCollaborate;
        public Boolean IsJumpInLock = true;
        public Boolean IsCanShowCardHint;
        //house rules info
        public Int32 CurrentScoreLimitData = -1;
        public Int32 CurrentStackingData = -1;
        public Int32 CurrentSevenZeroData = -1;
        public Int32 CurrentJumpInData = -1;
        public Int32 CurrentForcePlayData = -1;
        public Int32 CurrentWildDraw4Data = -1;
        public Int32 CurrentDraw2MatchData = -1;
        public Int32 CurrentSelectHouseRuleIndex = -1;
        public String currentTipName = String.Empty;
        //current select theme
        public Byte CurrentSelectedTheme = 0;
        //current card selected index
        public Byte CurrentThemeCardIdx = 0;

        /// <summary>
        /// Restates every initializer value, so a message built this way matches the field
        /// defaults. CurrentSyn stays -1 because the base's parameterless constructor runs.
        /// </summary>
        public PL_MessageMatchSetup()
        {
            IsCollaborate = false;
            IsJumpInLock = true;
            IsCanShowCardHint = false;
            CurrentScoreLimitData = -1;
            CurrentStackingData = -1;
            CurrentSevenZeroData = -1;
            CurrentJumpInData = -1;
            CurrentForcePlayData = -1;
            CurrentWildDraw4Data = -1;
            CurrentDraw2MatchData = -1;
            CurrentSelectHouseRuleIndex = -1;
            currentTipName = String.Empty;
            CurrentSelectedTheme = 0;
            CurrentThemeCardIdx = 0;
        }

    }
}
