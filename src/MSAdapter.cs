/*
 * Keeps the current match's house rules in one GameSetting behind a lazily created static
 * instance, with get, set, is-default and set-default calls for each rule. The GameSetting comes
 * from Init, SetGameSetting or OnSyncMatchSetupData. The per-rule accessors use it without a null
 * check, so one of those must run first. Every rule's default is 0. OnSyncMatchSetupData is how a
 * received match-setup message overwrites the local rules.
 */
using UnityEngine;
using GallaNix;

public class MSAdapter
{
    private const string m_classTag = "MSAdapter";
    private static MSAdapter _instance;

    private GameSetting m_gameSettingIns;

    /// <summary>
    /// Only the first object constructed registers itself. Any later new MSAdapter() is a separate
    /// object that the static calls never reach.
    /// </summary>
    public MSAdapter()
    {
        if (_instance == null)
        {
            _instance = this;
        }
    }

    public static MSAdapter Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new MSAdapter();
            }
            return _instance;
        }
    }

    public GameSetting GetGameSetting()
    {
        return m_gameSettingIns;
    }

    public void SetGameSetting(GameSetting setting)
    {
        m_gameSettingIns = setting;
    }

    #region Init Logic

    /// <summary>
    /// Resets to local defaults: non-collaborative play, jump-in locked, card hints off and every
    /// house rule 0. An existing GameSetting is reused rather than replaced.
    /// </summary>
    public void Init()
    {
        if (m_gameSettingIns == null)
        {
            m_gameSettingIns = new GameSetting();
        }
        m_gameSettingIns.SetPlayMode(false);
        m_gameSettingIns.SetJumpLockState(true);

        // Casting 0..n-1 to eHouseRules reaches every rule only if the enum values run
        // contiguously from 0.
        int nCnt = System.Enum.GetNames(typeof(GameSetting.eHouseRules)).Length;
        for (int i = 0; i < nCnt; ++i)
        {
            m_gameSettingIns.SetHouseRuleValue((GameSetting.eHouseRules)i, 0);
        }
        m_gameSettingIns.SetCanShowCardHint(false);
    }

    #region Interface Logic For MainMenu

    // Clear Set
    public static void ClearHouseRuleSetting(bool _setToDefault = true)
    {
        // Both branches write 0 to the same seven rules, because every default is 0. Play mode,
        // jump lock and the hint flag are left alone.
        if(_setToDefault)
        {
            Instance.setStackingDefault();
            Instance.set70Default();
            Instance.setJumpInDefault();
            Instance.setMSForcePlayDefault();
            Instance.setWildDrawFourRuleDefault();
            Instance.setDrawTypeDefault();
            Instance.setMSScoreLimitDefault();
        }
        else
        {
            Instance.setStacking(0);
            Instance.set70(0);
            Instance.setJumpIn(0);
            Instance.setMSForcePlay(0);
            Instance.setWildDrawFourRule(0);
            Instance.setDrawType(0);
            Instance.setMSScoreLimit(0);
        }
    }

    #endregion // Interface Logic For MainMenu

    #region Interface Logic For Professional Multiplayer PlayMode
    // Set Default
    public static void SetPlayModeDefault()
    {
        // Does nothing while no GameSetting exists.
        Instance.setPlayModeDefault();
    }

    private void setPlayModeDefault()
    {
        if (m_gameSettingIns != null)
        {
            m_gameSettingIns.SetPlayMode(false);
        }
    }

	#endregion // Interface Logic For Professional Multiplayer PlayMode

    /// <summary>
    /// Copies a match-setup message into the settings, creating them if needed. A negative rule
    /// value is stored as 0, e.g. a CurrentStackingData of -1 becomes 0. Non-negative values pass
    /// through unchanged.
    /// </summary>
    public void OnSyncMatchSetupData(PL_MessageMatchSetup _data)
    {
        if (m_gameSettingIns == null)
        {
            m_gameSettingIns = new GameSetting();
        }

        m_gameSettingIns.SetPlayMode(_data.IsCollaborate);
        m_gameSettingIns.SetJumpLockState(_data.IsJumpInLock);

        m_gameSettingIns.SetHouseRuleValue(GameSetting.eHouseRules.stacking, _data.CurrentStackingData >= 0 ? _data.CurrentStackingData : 0);
        m_gameSettingIns.SetHouseRuleValue(GameSetting.eHouseRules.sevenzero, _data.CurrentSevenZeroData >= 0 ? _data.CurrentSevenZeroData : 0);
        m_gameSettingIns.SetHouseRuleValue(GameSetting.eHouseRules.jumpin, _data.CurrentJumpInData >= 0 ? _data.CurrentJumpInData : 0);
        m_gameSettingIns.SetHouseRuleValue(GameSetting.eHouseRules.forceplay, _data.CurrentForcePlayData >= 0 ? _data.CurrentForcePlayData : 0);
        m_gameSettingIns.SetHouseRuleValue(GameSetting.eHouseRules.freewilddraw4, _data.CurrentWildDraw4Data >= 0 ? _data.CurrentWildDraw4Data : 0);
        m_gameSettingIns.SetHouseRuleValue(GameSetting.eHouseRules.drawtomatch, _data.CurrentDraw2MatchData >= 0 ? _data.CurrentDraw2MatchData : 0);
        m_gameSettingIns.SetHouseRuleValue(GameSetting.eHouseRules.scorelimit, _data.CurrentScoreLimitData >= 0 ? _data.CurrentScoreLimitData : 0);

        m_gameSettingIns.SetCanShowCardHint(_data.IsCanShowCardHint);

        // Theme and theme card index go to the MenuPlayLinkWrapper singleton rather than
        // GameSetting. The theme arrives as an integer and is cast to the theme enum.
        Valdemex.Util.SimpleSingleton<MenuPlayLinkWrapper>.Instance.CurrentSelectedTheme = (UNO.Theme_Enum)_data.CurrentSelectedTheme;
        Valdemex.Util.SimpleSingleton<MenuPlayLinkWrapper>.Instance.CurrentThemeCardIdx = _data.CurrentThemeCardIdx;
    }

    /// <summary>
    /// Reports locked when no GameSetting exists, the same state Init sets.
    /// </summary>
    public bool IsJumpInLock()
    {
        if (m_gameSettingIns != null)
        {
            return m_gameSettingIns.GetJumpLockState();
        }
        return true;
    }

    /// <summary>
    /// Calls ClearUp but keeps the object, so later accessors still have an instance to work on.
    /// </summary>
    public void ClearUpGameSetting()
    {
        if (m_gameSettingIns != null)
        {
            m_gameSettingIns.ClearUp();
        }
    }

    #endregion // Init Logic

    #region Interface Logic For All Map And Value

    // ForcePlay
    public void setMSForcePlay(int _value)
    {
        // Like every accessor in this region, this throws NullReferenceException if called before
        // a GameSetting is assigned.
        m_gameSettingIns.SetHouseRuleValue(GameSetting.eHouseRules.forceplay, _value);
    }

    public int getMSForcePlay()
    {
        return m_gameSettingIns.GetHouseRuleValue(GameSetting.eHouseRules.forceplay);
    }

    public bool isMSForcePlayDefault()
    {
        // Default means 0 for every rule here, including the score limit, whose 0 entry in
        // MSHouseRuleMap is the one-round key.
        return getMSForcePlay() == 0;
    }

    public void setMSForcePlayDefault()
    {
        m_gameSettingIns.SetHouseRuleValue(GameSetting.eHouseRules.forceplay, 0);
    }

    // ScoreLimit
    public void setMSScoreLimit(int _value)
    {
        m_gameSettingIns.SetHouseRuleValue(GameSetting.eHouseRules.scorelimit, _value);
    }

    public int getMSScoreLimit()
    {
        return m_gameSettingIns.GetHouseRuleValue(GameSetting.eHouseRules.scorelimit);
    }

    public bool isMSScoreLimitDefault()
    {
        return getMSScoreLimit() == 0;
    }

    public void setMSScoreLimitDefault()
    {
        m_gameSettingIns.SetHouseRuleValue(GameSetting.eHouseRules.scorelimit, 0);
    }

    // FreeWild Draw4 Rule
    public void setWildDrawFourRule(int _value)
    {
        m_gameSettingIns.SetHouseRuleValue(GameSetting.eHouseRules.freewilddraw4, _value);
    }

    public int getWildDrawFourRule()
    {
        return m_gameSettingIns.GetHouseRuleValue(GameSetting.eHouseRules.freewilddraw4);
    }

    public bool isWildDrawFourRuleDefault()
    {
        return getWildDrawFourRule() == 0;
    }

    public void setWildDrawFourRuleDefault()
    {
        m_gameSettingIns.SetHouseRuleValue(GameSetting.eHouseRules.freewilddraw4, 0);
    }

    // Draw2Match
    public void setDrawType(int _value)
    {
        m_gameSettingIns.SetHouseRuleValue(GameSetting.eHouseRules.drawtomatch, _value);
    }

    public int getDrawType()
    {
        return m_gameSettingIns.GetHouseRuleValue(GameSetting.eHouseRules.drawtomatch);
    }

    public bool isDrawTypeDefault()
    {
        return getDrawType() == 0;
    }

    public void setDrawTypeDefault()
    {
        m_gameSettingIns.SetHouseRuleValue(GameSetting.eHouseRules.drawtomatch, 0);
    }

    // 2v2
    public void set2v2(int _value)
    {
    }

    public int get2v2()
    {
        // Reads play mode rather than a house-rule slot: 1 when collaborative play is on,
        // otherwise 0.
        return m_gameSettingIns.IsCollaborate() ? 1 : 0;
    }

    public bool is2v2Default()
    {
        // The 2v2 default is non-collaborative play, which Init and setPlayModeDefault both set.
        return !m_gameSettingIns.IsCollaborate();
    }

    public void set2v2Default()
    {
    }

    // 7-ZERO
    public void set70(int _value)
    {
        m_gameSettingIns.SetHouseRuleValue(GameSetting.eHouseRules.sevenzero, _value);
    }

    public int get70()
    {
        return m_gameSettingIns.GetHouseRuleValue(GameSetting.eHouseRules.sevenzero);
    }

    public bool is70Default()
    {
        return get70() == 0;
    }

    public void set70Default()
    {
        m_gameSettingIns.SetHouseRuleValue(GameSetting.eHouseRules.sevenzero, 0);
    }

    // Jump In
    public void setJumpIn(int _value)
    {
        m_gameSettingIns.SetHouseRuleValue(GameSetting.eHouseRules.jumpin, _value);
    }

    public int getJumpIn()
    {
        return m_gameSettingIns.GetHouseRuleValue(GameSetting.eHouseRules.jumpin);
    }

    public bool isJumpInDefault()
    {
        return getJumpIn() == 0;
    }

    public void setJumpInDefault()
    {
        m_gameSettingIns.SetHouseRuleValue(GameSetting.eHouseRules.jumpin, 0);
    }

    // Stacking
    public void setStacking(int _value)
    {
        // v0.1 : 0-关闭; 1-启用
        m_gameSettingIns.SetHouseRuleValue(GameSetting.eHouseRules.stacking, _value);
    }

    public int getStacking()
    {
        return m_gameSettingIns.GetHouseRuleValue(GameSetting.eHouseRules.stacking);
    }

    public bool isStackingDefault()
    {
        return getStacking() == 0;
    }

    public void setStackingDefault()
    {
        m_gameSettingIns.SetHouseRuleValue(GameSetting.eHouseRules.stacking, 0);
    }

    #endregion // Interface Logic For All Map And Value
}
