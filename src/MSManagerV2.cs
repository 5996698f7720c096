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

    private void Start()
    {
        m_houserules = GetComponentInChildren<HouserulesController>();
        registerScoreLimitDelegates();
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
    /// A rule is shown on when its stored value is not 0.
    /// </summary>
    private void refreshHouserules()
    {
        GameSetting setting = MSAdapter.Instance.GetGameSetting();
        if (m_houserules == null || setting == null)
        {
            return;
        }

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
    }

    private void OnSyncMatchSetupData(object _msg)
    {
        // MenuPlayLinkWrapper has already stored the setup in MSAdapter.
        if (_msg is PL_MessageMatchSetup)
        {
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
