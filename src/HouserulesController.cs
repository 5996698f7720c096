/*
 * Drives focus, selection and score-limit changes on a match-setup screen that holds a row of
 * houserule items and one score-limit control with left and right arrows. The live instance and
 * the current mode (houserule row or score limit) are static, so the static mode queries and the
 * Hover, Move and Select methods all read the same state. Touch input enters through
 * HouseruleInputListener. It sends match-setup and confirm messages through the network manager,
 * moves focus with Hover, and then selects the item or toggles the score limit. Listeners learn
 * about mode and description changes through static events. An unlock-in-progress flag, fed by
 * JIUplayScriptV2, blocks input while an unlock is running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UIFramework;
using GamepadInput;
using GallaNix;
using Valdemex.Util;

/// <summary>
/// Houserules controller.
/// </summary>
[ExecuteInEditMode]
public class HouserulesController : MonoBehaviour
{
    public delegate void OnShowHouseruleLockStateDelegate(bool _isLocked);
    public delegate void OnShowHouseruleDescriptionDelegate(string _key);
    public delegate void OnHouseruleStateChangeDelegate(EAction _action, string _buttonInfo);
    public delegate void OnKeepGameobjectDelegate(bool _isKeep);

    public enum EAction
    {
        SelectHouserule,
        SelectScoreLimit,
    }
    public static event OnShowHouseruleLockStateDelegate OnShowHouseruleLockStateEvent;
    public static event OnShowHouseruleDescriptionDelegate OnShowHouseruleDescriptionEvent;
    /// <summary>
    /// Raised by FocusOnScoreLimit with the score-limit action and an empty button string. Each
    /// event here is null-checked before it is raised, so having no subscribers is fine.
    /// </summary>
    public static event OnHouseruleStateChangeDelegate OnHouseruleStateChangeEvent;
    public static event OnKeepGameobjectDelegate OnKeepGameobjectEvent;

    /// <summary>
    /// The list order defines the indices sent in match-setup messages and the range MoveLeft and
    /// MoveRight stay within. Each element needs a Houserule component, because the GetComponent
    /// results are used without checks.
    /// </summary>
    public List<GameObject> m_houserules;
    /// <summary>
    /// The children "glow", "GeneralArrowSwitcher" and "GeneralArrowSwitcher/Arrows/left" and
    /// "right" are looked up by path and used directly, so they must exist under this object.
    /// </summary>
    public GameObject m_scoreLimit;
    /// <summary>
    /// The index of the focused item in m_houserules. It keeps its value while the score limit has
    /// focus, so returning to the row refocuses the same item.
    /// </summary>
    public int m_currentHouseruleIndex;
    /// <summary>
    /// Static, so it is shared by every instance. While it is true, HouseruleInputListener ignores
    /// input and returns -1.
    /// </summary>
    private static bool m_isHouseruleUnlocking = false;
    /// <summary>
    /// Awake replaces this initial value with SelectScoreLimit before init reads it.
    /// </summary>
    public static EAction m_currentAction = EAction.SelectHouserule;
    
    protected static HouserulesController m_instance = null;
    /// <summary>
    /// Set in Awake and cleared in OnDestroy. A newer instance's Awake replaces the stored
    /// reference.
    /// </summary>
    public static HouserulesController Instance
    {
        get { return m_instance; }
    }

    private void Awake()
    {
        m_instance = this;
        // Sets score-limit mode before init, so init takes the FocusOnScoreLimit branch.
        m_currentAction = EAction.SelectScoreLimit;
        init();
    }

    private void Start()
    {
        // Subscribed here and removed in OnDestroy. The handler only writes the static unlocking
        // flag.
        JIUplayScriptV2.OnHouseruleUnlockStateEvent += OnHouseruleUnlockState;
        // The explicit cast requires the main-menu view context to be a MainMenu3DEmbeddedContext.
        // The context is then told that match setup has opened.
        GallaNix.MainMenu3DEmbeddedContext m_mainContext = (GallaNix.MainMenu3DEmbeddedContext)UIFramework.UIManager.Instance.GetViewContextByViewName(UIFramework.eUIViewName.MainMenu3DEmbeddedView);
        m_mainContext.FinishOpenMatchSetup();
    }

    private void OnDestroy()
    {
        JIUplayScriptV2.OnHouseruleUnlockStateEvent -= OnHouseruleUnlockState;
        m_instance = null;
    }

    /// <summary>
    /// In row mode, focuses the first houserule that reports IsDefaultFocused; if none does, the
    /// serialized index is kept. In score-limit mode, it focuses the score limit instead.
    /// </summary>
    private void init()
    {
        switch (m_currentAction)
        {
            case EAction.SelectHouserule:
                {
                    int _count = m_houserules.Count;
                    for (int i = 0; i < _count; i++)
                    {
                        if (m_houserules[i].GetComponent<Houserule>().IsDefaultFocused())
                        {
                            m_currentHouseruleIndex = i;
                            break;
                        }
                    }
                    FocusOnHouserule();
                }
                break;
            case EAction.SelectScoreLimit:
                {
                    FocusOnScoreLimit();
                }
                break;
        }
        // The glow is hidden in both branches.
        m_scoreLimit.transform.Find("glow").GetComponent<UISprite>().enabled = false;
    }

    public void Hover(GameObject go)
    {

        // In score-limit mode, hovering anything other than the score limit or its arrows counts
        // as hovering a houserule. The index is set first, and then MoveDown switches to row mode
        // and focuses that item.
        if (m_currentAction == EAction.SelectScoreLimit && go != m_scoreLimit && go != m_scoreLimit.transform.Find("GeneralArrowSwitcher/Arrows/left").gameObject
            && go != m_scoreLimit.transform.Find("GeneralArrowSwitcher/Arrows/right").gameObject)
        {
            m_currentHouseruleIndex = m_houserules.FindIndex(x => x == go);
            MoveDown();
            return;
        }

        if (m_currentAction == EAction.SelectHouserule)
        {
            // In row mode, hovering the score limit or either arrow switches to score-limit mode.
            if (go == m_scoreLimit || go == m_scoreLimit.transform.Find("GeneralArrowSwitcher/Arrows/left").gameObject
            || go == m_scoreLimit.transform.Find("GeneralArrowSwitcher/Arrows/right").gameObject)
            {
                MoveUp();
                return;
            }
        }

        if (m_currentAction == EAction.SelectHouserule && go != m_scoreLimit)
        {
            // Moves focus within the row by blurring the old item before the index changes and
            // focusing the new one after.
            m_houserules[m_currentHouseruleIndex].GetComponent<Houserule>().SetBlur();
            m_currentHouseruleIndex = m_houserules.FindIndex(x => x == go);
            m_houserules[m_currentHouseruleIndex].GetComponent<Houserule>().SetFocus();
        }
    }

    public void Leave(GameObject go)
    {

        Houserule _houserule = GetComponent<Houserule>();
        if (_houserule != null){
            _houserule.SetBlur();
            return;
        }
        // Hides the glow when the pointer leaves the score-limit root.
        if (go == m_scoreLimit)
        {
            m_scoreLimit.transform.Find("glow").GetComponent<UISprite>().enabled = false;
        }
    }

    /// <summary>
    /// Only Click is handled. The result is the sync value of the last message sent or toggle made,
    /// or -1 when input is blocked or nothing was sent.
    /// </summary>
    public double HouseruleInputListener(eTouchOperation _event, GameObject _obj)
    {
        double _sync = -1;
        if (m_isHouseruleUnlocking) return _sync;
        // Tells subscribers, with false, before any click is processed.
        if (OnKeepGameobjectEvent != null) OnKeepGameobjectEvent(false);
        switch (_event)
        {
            case eTouchOperation.Click: {
                    if (m_currentAction == HouserulesController.EAction.SelectHouserule)
                    {
                        // Clicking something other than the focused houserule sends MATCH_SETUP
                        // and then moves focus. Clicking the focused item skips straight to a
                        // confirm.
                        if (m_houserules[m_currentHouseruleIndex] != _obj)
                        {
                            PL_MessageMatchSetup message = new PL_MessageMatchSetup();
                            if (_obj == m_scoreLimit ||
                                _obj == m_scoreLimit.transform.Find("GeneralArrowSwitcher/Arrows/left").gameObject ||
                                _obj == m_scoreLimit.transform.Find("GeneralArrowSwitcher/Arrows/right").gameObject)
                            {
                                // -1 marks the score limit, and the check further down uses it to
                                // route the click to clickScoreLimit.
                                message.CurrentSelectHouseRuleIndex = -1;
                            }
                            else
                            {
                                for (int i = 0; i < m_houserules.Count; ++i)
                                {
                                    if (_obj == m_houserules[i])
                                    {
                                        message.CurrentSelectHouseRuleIndex = i;
                                        break;
                                    }
                                }
                            }
                            // This sync value is overwritten by the call that follows. For
                            // example, with item 0 focused and item 2 clicked, MATCH_SETUP carries
                            // index 2, Hover moves focus to 2, and clickSelectedObj sends CONFIRM
                            // and returns that message's sync.
                            _sync = message.CurrentSyn;
                            NetworksManager.Instance.SendData((int)MessageDef.MATCH_SETUP, message);

                            // Hover has to run before clickSelectedObj, because Select acts on
                            // m_currentHouseruleIndex, which Hover updates.
                            this.Hover(_obj);
                            if(message.CurrentSelectHouseRuleIndex >= 0){
                                _sync = clickSelectedObj(message.CurrentSelectHouseRuleIndex);
                            }
                            else{
                                // For the score-limit root, clickScoreLimit makes no toggle and
                                // returns -1, but Hover has already switched to score-limit mode.
                                _sync = clickScoreLimit(_obj);
                            }
                        }
                        else
                        {
                            //发送确认消息
                            PL_MessageBase message = new PL_MessageBase(GamePad.Button.A, GamePad.Trigger.None, GamePad.Axis.None, 0f, 0f);
                            _sync = message.CurrentSyn;
                            NetworksManager.Instance.SendData((int)MessageDef.CONFIRM, message);

                            this.Select();
                        }
                    }
                    else if (m_currentAction == HouserulesController.EAction.SelectScoreLimit)
                    {
                        GameObject _leftObj = m_scoreLimit.transform.Find("GeneralArrowSwitcher/Arrows/left").gameObject;
                        GameObject _rightObj = m_scoreLimit.transform.Find("GeneralArrowSwitcher/Arrows/right").gameObject;
                        // In score-limit mode, a click on a houserule sends MATCH_SETUP, and Hover
                        // then switches back to row mode (through MoveDown) before the confirm.
                        if (_obj != m_scoreLimit && _obj != _leftObj && _obj != _rightObj)
                        {
                            PL_MessageMatchSetup message = new PL_MessageMatchSetup();
                            for (int i = 0; i < m_houserules.Count; ++i)
                            {
                                if (_obj == m_houserules[i])
                                {
                                    message.CurrentSelectHouseRuleIndex = i;
                                    break;
                                }
                            }
                            _sync = message.CurrentSyn;
                            NetworksManager.Instance.SendData((int)MessageDef.MATCH_SETUP, message);
                            this.Hover(_obj);
                            _sync = clickSelectedObj(message.CurrentSelectHouseRuleIndex);
                        }
                        else if (_obj == _leftObj)
                        {
                            // The toggle returns its own sync value. The coroutine then finishes
                            // the context's current action shortly afterwards.
                            _sync = m_scoreLimit.transform.Find("GeneralArrowSwitcher").GetComponent<GeneralArrowSwitcher>().ToggleLeftSyncWithConsole();
                            StartCoroutine(DelayToggleWaitingMask());
                        }
                        else if (_obj == _rightObj)
                        {
                            _sync = m_scoreLimit.transform.Find("GeneralArrowSwitcher").GetComponent<GeneralArrowSwitcher>().ToggleRightSyncWithConsole();
                            StartCoroutine(DelayToggleWaitingMask());
                        }
                    }
                    break;
                }
            default: break;
        }
        return _sync;
    }

    /// <summary>
    /// Sends an A-button CONFIRM message, then selects the focused houserule, and returns the
    /// message's sync value.
    /// </summary>
    private double clickSelectedObj(int _selectHouseRuleIndex){
        double _sync = -1;
        PL_MessageBase message = new PL_MessageBase(GamePad.Button.A, GamePad.Trigger.None, GamePad.Axis.None, 0f, 0f);
        _sync = message.CurrentSyn;
        NetworksManager.Instance.SendData((int)MessageDef.CONFIRM, message);

        this.Select();
        return _sync;
    }

    /// <summary>
    /// Toggles the score-limit switcher when _obj is the left or right arrow. Any other object
    /// makes no toggle and returns -1.
    /// </summary>
    private double clickScoreLimit(GameObject _obj){
        double _sync = -1;
        GameObject _leftObj = m_scoreLimit.transform.Find("GeneralArrowSwitcher/Arrows/left").gameObject;
        GameObject _rightObj = m_scoreLimit.transform.Find("GeneralArrowSwitcher/Arrows/right").gameObject;
        if(_obj == _leftObj){
            _sync = m_scoreLimit.transform.Find("GeneralArrowSwitcher").GetComponent<GeneralArrowSwitcher>().ToggleLeftSyncWithConsole();
            StartCoroutine(DelayToggleWaitingMask());
        }else if (_obj == _rightObj){
            _sync = m_scoreLimit.transform.Find("GeneralArrowSwitcher").GetComponent<GeneralArrowSwitcher>().ToggleRightSyncWithConsole();
            StartCoroutine(DelayToggleWaitingMask());
        }
        return _sync;
    }

    /// <summary>
    /// Waits 0.03 seconds, then tells the main-menu context to finish its current action. If the
    /// context is null, it does nothing.
    /// </summary>
    public IEnumerator DelayToggleWaitingMask(){
        yield return new WaitForSeconds(0.03f);
        GallaNix.MainMenu3DEmbeddedContext m_mainContext = (GallaNix.MainMenu3DEmbeddedContext)UIFramework.UIManager.Instance.GetViewContextByViewName(UIFramework.eUIViewName.MainMenu3DEmbeddedView);
        if(m_mainContext != null){
            m_mainContext.MobileFinishCurrentAction(); 
        }
    }

    /// <summary>
    /// True for houserules that are not locked and for either score-limit arrow. False for the
    /// score-limit root, locked houserules and any other object.
    /// </summary>
    public bool IsNeedWaitingMask(GameObject _obj){
        bool _value = false;
        if(m_houserules.Contains(_obj) && !_obj.transform.GetComponent<Houserule>().IsLocked()){
            _value = true;
        }else if( _obj == m_scoreLimit.transform.Find("GeneralArrowSwitcher/Arrows/left").gameObject ||
                _obj == m_scoreLimit.transform.Find("GeneralArrowSwitcher/Arrows/right").gameObject ){
                    _value = true;
        }
        return _value;
    }
    /// <summary>
    /// True for any object this controller handles: the score-limit root, either arrow, or a member
    /// of m_houserules.
    /// </summary>
    public bool CheckIsHouseRulesIcon(GameObject _targetObj){
        bool _value = false;

        if(_targetObj == m_scoreLimit || _targetObj == m_scoreLimit.transform.Find("GeneralArrowSwitcher/Arrows/left").gameObject ||
            _targetObj == m_scoreLimit.transform.Find("GeneralArrowSwitcher/Arrows/right").gameObject ){
                _value=true;
            }
            else{
                for(int i=0 ; i < m_houserules.Count ; ++i){
                    if(m_houserules[i] == _targetObj){
                        _value = true;
                        break;
                    }
                }
            }

        return _value;
    }

    /// <summary>
    /// Does not change m_currentAction, so callers such as MoveUp and Awake set the mode
    /// themselves. Listeners are told the score limit is not locked, given its description key, and
    /// told the mode has changed.
    /// </summary>
    public void FocusOnScoreLimit()
    {
        m_houserules[m_currentHouseruleIndex].GetComponent<Houserule>().SetBlur();
        if (OnShowHouseruleLockStateEvent != null) OnShowHouseruleLockStateEvent(false);
        if (OnShowHouseruleDescriptionEvent != null) OnShowHouseruleDescriptionEvent("UI_MATCHSETUP_MENU_OPTION_07_DES");
        if (OnHouseruleStateChangeEvent != null) OnHouseruleStateChangeEvent(HouserulesController.EAction.SelectScoreLimit, string.Empty);
    }

    private void MoveUp()
    {
        // Returns early if already in score-limit mode, so the focus events are not raised again.
        if (m_currentAction == EAction.SelectScoreLimit) return;
        m_currentAction = EAction.SelectScoreLimit;
        FocusOnScoreLimit();
    }

    private void FocusOnHouserule()
    {
        // Relies on m_currentHouseruleIndex being a valid index into m_houserules.
        m_houserules[m_currentHouseruleIndex].GetComponent<Houserule>().SetFocus();
        m_scoreLimit.transform.Find("glow").GetComponent<UISprite>().enabled = false;
    }

    private void MoveDown()
    {
        // Returns early if already in row mode, so the current item is not refocused.
        if (m_currentAction == EAction.SelectHouserule) return;
        m_currentAction = EAction.SelectHouserule;
        FocusOnHouserule();
    }

    private void MoveLeft()
    {
        switch (m_currentAction)
        {
            case EAction.SelectHouserule:
                {
                    // At index 0, it returns without blurring, so focus stays on the first item.
                    if (m_currentHouseruleIndex <= 0) return;
                    m_houserules[m_currentHouseruleIndex].GetComponent<Houserule>().SetBlur();
                    m_currentHouseruleIndex--;
                    if (m_currentHouseruleIndex <= 0) m_currentHouseruleIndex = 0;
                    m_houserules[m_currentHouseruleIndex].GetComponent<Houserule>().SetFocus();
                    break;
                }
            case EAction.SelectScoreLimit:
                {
                    // In score-limit mode, it toggles the first GeneralArrowSwitcher found on this
                    // object or its children.
                    GeneralArrowSwitcher _arrows = GetComponentInChildren<GeneralArrowSwitcher>();
                    if (_arrows != null) _arrows.ToggleLeft();
                    break;
                }
        }
    }

    private void MoveRight()
    {
        switch (m_currentAction)
        {
            case EAction.SelectHouserule:
                {
                    // With 5 houserules at index 4, it returns at once; at index 3, it blurs item
                    // 3 and focuses item 4.
                    if (m_currentHouseruleIndex >= m_houserules.Count - 1) return;
                    m_houserules[m_currentHouseruleIndex].GetComponent<Houserule>().SetBlur();
                    m_currentHouseruleIndex++;
                    if (m_currentHouseruleIndex >= m_houserules.Count) m_currentHouseruleIndex = m_houserules.Count - 1;
                    m_houserules[m_currentHouseruleIndex].GetComponent<Houserule>().SetFocus();
                    break;
                }
            case EAction.SelectScoreLimit:
                {
                    GeneralArrowSwitcher _arrows = GetComponentInChildren<GeneralArrowSwitcher>();
                    if (_arrows != null) _arrows.ToggleRight();
                    break;
                }
        }
    }

    private void Unlock()
    {
        // Acts only in row mode and only on a locked item. It performs the same unlock, init(true)
        // and right-toggle steps as JIUplayScriptV2.unlockJI does on success.
        if (m_currentAction == HouserulesController.EAction.SelectHouserule)
        {
            Houserule _houserule = m_houserules[m_currentHouseruleIndex].GetComponent<Houserule>();
            if (_houserule.IsLocked())
            {
                _houserule.Unlock();
                _houserule.init(true);
                _houserule.gameObject.GetComponent<GeneralArrowSwitcher>().ToggleRight();
            }
        }
    }

    private void Lock()
    {
        // Mirrors Unlock for an item that is not locked: Lock(false), init(false), then a
        // left-toggle.
        if (m_currentAction == HouserulesController.EAction.SelectHouserule)
        {
            Houserule _houserule = m_houserules[m_currentHouseruleIndex].GetComponent<Houserule>();
            if (!_houserule.IsLocked())
            {
                _houserule.Lock(false);
                _houserule.init(false);
                _houserule.gameObject.GetComponent<GeneralArrowSwitcher>().ToggleLeft();
            }
        }
    }

    public void Select()
    {
        if (m_currentAction == EAction.SelectHouserule)
        {
            Houserule _houserule = m_houserules[m_currentHouseruleIndex].GetComponent<Houserule>();
            // While the houserule's animation flag is set, the selection is skipped rather than
            // queued.
            if(!_houserule.m_isPlayAnimation){
                _houserule.Select();
            }
        }
    }

    public static bool IsSelectHouseruleAction()
    {
        return m_currentAction == EAction.SelectHouserule;
    }

    public static bool IsSelectScoreLimitAction()
    {
        return m_currentAction == EAction.SelectScoreLimit;
    }

    private void OnHouseruleUnlockState(bool _isHouseruleUnlocking)
    {
        // The value arrives from JIUplayScriptV2; unlockJI always sends false.
        m_isHouseruleUnlocking = _isHouseruleUnlocking;
    }
}
