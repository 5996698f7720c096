/*
 * Holds one game's options: collaborate and card-hint flags, a jump-in lock, and a map from house
 * rule to integer value, plus an online mode shared statically by all instances. SetHouseRuleValue
 * creates the map on first use and ClearUp discards it; while the map is null the getters return
 * -1 or false. Once the map exists, each Is... check reads its rule by direct index, so that rule
 * must have been set first.
 */
using System;
using System.Collections.Generic;

namespace GallaNix
{
    [Serializable]
    public class GameSetting
    {
        public const int kMaxPlayerNumber = 4;
        public const int kDefaultScoreLimit = 0;
        public const int kDefaultHouseRuleValue = 0;

        public enum eHouseRules
        {
			stacking = 0,
			sevenzero = 1,
			jumpin = 2,
			forceplay = 3,
			freewilddraw4 = 4,
			drawtomatch = 5,
			scorelimit = 6
        }

		
		public enum OnlineMode
		{
			/// <summary>
			/// Each mode is a single distinct bit, so modes can be tested with bit masks.
			/// </summary>
			LOCAL       = 0x04,//1 << 2,
			PRIVATE     = 0x08,//1 << 3,
			PUBLIC      = 0x10,//1 << 4
		}

        public enum GameType
        {
            CLASSIC     = 1,
            CUSTOM      = 2,
        }

        public enum HouseRule
        {
            /// <summary>
            /// Each HouseRule is a separate power of two, so rules combine into one mask, e.g.
            /// STACKING | JUMP_IN = 5; eHouseRules instead numbers its values 0 to 6 in sequence.
            /// </summary>
            STACKING    = 1, //1 << 0,
            SEVEN_ZERO  = 2,//1 << 1,
            JUMP_IN     = 4,//1 << 2,
			ELIMINATION = 8,//1 << 3
			FORCE_PLAY  = 16, //1 << 4,
			DRAW_TO_MATCH = 32, //1 << 5
			VARIABLE_SCORE = 64, //1 << 6
			FREE_WILD_DRAW4 = 128, //1 << 7
			COLLABORATE = 256 //1 << 8
        }
	
		/// <summary>
		/// Static, so it is shared across all GameSetting instances and is not part of their
		/// serialized state.
		/// </summary>
		[NonSerialized]
		private static OnlineMode m_currentOnlineMode = OnlineMode.LOCAL;
		
		public static OnlineMode CurrentOnlineMode 
		{
			// Every assignment, even one that repeats the current mode, tells the player manager
			// singleton that all player info changed.
			set 
			{
				m_currentOnlineMode = value;
				Valdemex.Util.SimpleSingleton<PlaylinkPlayerManager>.Instance.SendAllPlayerInfoChangedEvent();
			}
			
			get
			{
				return m_currentOnlineMode;
			}
		}
			
		public static bool IsOnline()
		{
			// Any mode other than LOCAL, including a value outside the enum, counts as online.
			if(m_currentOnlineMode == OnlineMode.LOCAL)
				return false;
			return true;
		}
		
		private bool                                    m_isCollaborate;
        private Dictionary<eHouseRules, int>            m_houseRulesMap;
        private bool                                    m_isCanShowCardHint;
        private bool                                    m_isJumpInLock = true;
        public GameSetting() { }

        public void SetPlayMode(bool _isCollaborate)
        {
            m_isCollaborate = _isCollaborate;
        }

        public void SetJumpLockState(bool _b)
        {
            m_isJumpInLock = _b;
        }

        public bool GetJumpLockState()
        {
            return m_isJumpInLock;
        }
		
		public void SetHouseRuleValue(eHouseRules _rule, int _ruleValue)
		{
            if (m_houseRulesMap == null)
            {
                m_houseRulesMap = new Dictionary<eHouseRules, int>();            
            }
            // Adds the rule the first time it is set and overwrites it afterwards, so each rule
            // keeps only its latest value.
            if (!m_houseRulesMap.ContainsKey(_rule))
            {
                m_houseRulesMap.Add(_rule, _ruleValue);
            }
            else
            {
                m_houseRulesMap[_rule] = _ruleValue;
            }
		}
		
		public int GetHouseRuleValue(eHouseRules _rule)
		{
            if (m_houseRulesMap != null && m_houseRulesMap.ContainsKey(_rule))
            {
                return m_houseRulesMap[_rule];
            }
            // -1 marks a rule that was never set or was removed by ClearUp.
            return -1;
        }
        public void ClearUp()
        {
            if(m_houseRulesMap != null)
            {
                m_houseRulesMap.Clear();
                // Setting the map to null, not just emptying it, makes the Is... checks return
                // false instead of indexing keys that are no longer there.
                m_houseRulesMap = null;
               
            }
        }
		
		public bool IsSevenZero()
        {
            return m_houseRulesMap != null && m_houseRulesMap[eHouseRules.sevenzero] == 1;
        }

        public bool IsStacking()
        {
            return m_houseRulesMap != null && m_houseRulesMap[eHouseRules.stacking] == 1;
        }

        public bool IsJumpIn()
        {
            return m_houseRulesMap != null && m_houseRulesMap[eHouseRules.jumpin] == 1;
        }

		public bool IsForcePlay()
        {
            return m_houseRulesMap != null && m_houseRulesMap[eHouseRules.forceplay] == 1;
        }

		public bool IsDrawToMatch()
        {
			return m_houseRulesMap != null && m_houseRulesMap[eHouseRules.drawtomatch] == 1;
        }

		public bool IsFreeWildDraw4()
        {
			return m_houseRulesMap != null && m_houseRulesMap[eHouseRules.freewilddraw4] == 1;
        }

		public bool IsHouseRuleOpened()
		{
			// True when any of the six on/off rules has the value 1; scorelimit is not checked.
			return IsSevenZero() || IsStacking() || IsJumpIn() || IsForcePlay() || IsDrawToMatch() || IsFreeWildDraw4();
		}
		
        public bool IsCollaborate()
        {
			return m_isCollaborate;
		}

        public void SetCanShowCardHint(bool _isCanShowCardHint)
        {
            m_isCanShowCardHint = _isCanShowCardHint;
        }

        public bool IsCanShowCardHint()
        {
            return m_isCanShowCardHint;
        }
    }
}
