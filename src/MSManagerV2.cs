using System.Collections;
using UnityEngine;
using GallaNix;

/// <summary>
/// Root of the match setup screen, a custom screen of the menu. It shows the house rules and the
/// score limit held by MSAdapter, refreshes them whenever the console syncs the setup, puts the
/// focused rule's on/off prompt among the bottom buttons, and plays the screen in and out.
/// </summary>
public class MSManagerV2 : MonoBehaviour
{
    public delegate void OnKeepGameobjectDelegate(bool _isKeep);
    public delegate void OnMatchSetupSwitchDelegate(bool _show);

    /// <summary>
    /// True asks the description and the unlock panel to stay as they are, e.g. while the screen
    /// goes out.
    /// </summary>
    public static event OnKeepGameobjectDelegate OnKeepGameobjectEvent;
    /// <summary>
    /// False when the match setup is switched away, so the panels that belong to it slide out.
    /// </summary>
    public static event OnMatchSetupSwitchDelegate OnMatchSetupSwitchEvent;

    private const float ScreenTweenDuration = 0.25f;

    private HouserulesController m_houserules;

    private void Awake()
    {
        Houserule.OnHouseruleStateChangeEvent += OnHouseruleStateChange;
        HouserulesController.OnHouseruleStateChangeEvent += OnHouseruleStateChange;
        NetworksManager.Instance.AddMessageListener((System.UInt16)MessageId.SyncMatchSetupData, OnSyncMatchSetupData);
    }

    private IEnumerator Start()
    {
        m_houserules = GetComponentInChildren<HouserulesController>();
        registerScoreLimitDelegates();
        // A frame later, when the screen's other scripts have started (JIUplayScriptV2 listens
        // for the jump-in lock from its Start).
        yield return null;
        refreshHouserules();
    }

    private void OnDestroy()
    {
        Houserule.OnHouseruleStateChangeEvent -= OnHouseruleStateChange;
        HouserulesController.OnHouseruleStateChangeEvent -= OnHouseruleStateChange;
        NetworksManager.Instance.RemoveMessageListener((System.UInt16)MessageId.SyncMatchSetupData, OnSyncMatchSetupData);
    }

    private GeneralArrowSwitcher getScoreLimitSwitcher()
    {
        if (m_houserules == null || m_houserules.m_scoreLimit == null)
        {
            return null;
        }
        Transform switcher = m_houserules.m_scoreLimit.transform.Find("GeneralArrowSwitcher");
        return switcher != null ? switcher.GetComponent<GeneralArrowSwitcher>() : null;
    }

    private void registerScoreLimitDelegates()
    {
        GeneralArrowSwitcher switcher = getScoreLimitSwitcher();
        if (switcher != null)
        {
            switcher.Evt_GetValueFromServer = MSAdapter.Instance.getMSScoreLimit;
            switcher.Evt_SetValueToServer = MSAdapter.Instance.setMSScoreLimit;
            switcher.Evt_SetDefaultToServer = MSAdapter.Instance.setMSScoreLimitDefault;
            switcher.Evt_IsDefault = MSAdapter.Instance.isMSScoreLimitDefault;
            switcher.SetMappingList(MSHouseRuleMap.SCORELIMIT_MAP);
        }
    }

    /// <summary>
    /// A rule is shown on when its stored value is not 0. The console's jump-in lock goes to the
    /// Jump-In tile as the reward result JIUplayScriptV2 waits for; then the focused rule shows
    /// its description again, since every tile's refresh shows its own.
    /// </summary>
    private void refreshHouserules()
    {
        GameSetting setting = MSAdapter.Instance.GetGameSetting();
        if (m_houserules == null || setting == null)
        {
            return;
        }

        Valdemex.Components.OnSyncRewardJumpInCompleteEvent jumpInReward = new Valdemex.Components.OnSyncRewardJumpInCompleteEvent();
        jumpInReward.IsSucceed = !MSAdapter.Instance.IsJumpInLock();
        jumpInReward.Emit();

        foreach (GameObject houseruleObject in m_houserules.m_houserules)
        {
            Houserule houserule = houseruleObject.GetComponent<Houserule>();
            houserule.init(setting.GetHouseRuleValue(houserule.m_houserule) != 0);
        }

        GeneralArrowSwitcher switcher = getScoreLimitSwitcher();
        if (switcher != null)
        {
            switcher.refresh();
        }

        if (HouserulesController.IsSelectScoreLimitAction())
        {
            m_houserules.FocusOnScoreLimit();
        }
        else
        {
            m_houserules.m_houserules[m_houserules.m_currentHouseruleIndex].GetComponent<Houserule>().SetFocus();
        }
    }

    /// <summary>
    /// The console's focus (a rule's index, or -1 for the score limit) becomes the phone's.
    /// </summary>
    private void focusConsoleSelection(int _houseruleIndex)
    {
        if (_houseruleIndex >= 0 && _houseruleIndex < m_houserules.m_houserules.Count)
        {
            m_houserules.Hover(m_houserules.m_houserules[_houseruleIndex]);
        }
        else
        {
            HouserulesController.m_currentAction = HouserulesController.EAction.SelectScoreLimit;
        }
    }

    private void OnSyncMatchSetupData(object _msg)
    {
        // MenuPlayLinkWrapper has already stored the setup in MSAdapter.
        PL_MessageMatchSetup message = _msg as PL_MessageMatchSetup;
        if (message != null && m_houserules != null)
        {
            focusConsoleSelection(message.CurrentSelectHouseRuleIndex);
            refreshHouserules();
        }
    }

    /// <summary>
    /// _buttonInfo carries the prompt of the focused rule, e.g. ";Unknown:UI_MAIN_MENU_RULE_ON",
    /// appended to the screen's own buttons.
    /// </summary>
    private void OnHouseruleStateChange(HouserulesController.EAction _action, string _buttonInfo)
    {
        MainMenu3DEmbeddedContext context = getMainMenu3DContext();
        if (context != null && MenuManager.Instance != null && MenuManager.Instance.currentMenu != null)
        {
            context.GenerateCommonBtns(MenuManager.Instance.currentMenu.BottonsContent + _buttonInfo, false);
        }
    }

    #region Menu messages
    private void OverridingOnOpen()
    {
        MenuManagerUtil.UNITYMSGRECIEVED = true;
        playTweens(true);
        StartCoroutine(afterTweens(() =>
        {
            if (MenuManager.Instance != null)
            {
                MenuManager.Instance.onMenuShown();
            }
            MainMenu3DEmbeddedContext context = getMainMenu3DContext();
            if (context != null)
            {
                context.MobileFinishCurrentAction();
            }
        }));
    }

    private void OverridingOnBackClose()
    {
        close();
    }

    private void OverridingOnValidateClose()
    {
        close();
    }

    private void close()
    {
        MenuManagerUtil.UNITYMSGRECIEVED = true;
        if (OnKeepGameobjectEvent != null) OnKeepGameobjectEvent(true);
        if (OnMatchSetupSwitchEvent != null) OnMatchSetupSwitchEvent(false);
        playTweens(false);

        StartCoroutine(afterTweens(() =>
        {
            if (MenuManager.Instance != null)
            {
                MenuManager.Instance.onMenuHidden();
            }
            Destroy(gameObject);
        }));
    }

    private void playTweens(bool _forward)
    {
        UITweener[] tweens = GetComponents<UITweener>();
        foreach (UITweener tween in tweens)
        {
            if (_forward)
            {
                tween.PlayForward();
            }
            else
            {
                tween.PlayReverse();
            }
        }
    }

    private IEnumerator afterTweens(System.Action _action)
    {
        yield return new WaitForSeconds(ScreenTweenDuration);
        _action();
    }
    #endregion

    private MainMenu3DEmbeddedContext getMainMenu3DContext()
    {
        if (UIFramework.UIManager.Instance == null)
        {
            return null;
        }
        return UIFramework.UIManager.Instance.GetViewContextByViewName(UIFramework.eUIViewName.MainMenu3DEmbeddedView) as MainMenu3DEmbeddedContext;
    }
}
