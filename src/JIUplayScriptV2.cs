/*
 * Applies the result of a jump-in reward sync to the "Jump-In" houserule. A successful result
 * unlocks it and moves its switcher right; a failed result locks it again and resets the switcher.
 * The handler is registered with the event manager in Start and removed on success or in
 * OnDestroy. The lock state reported by Houserule events is tracked alongside. Every result ends
 * with an event saying that unlocking has finished.
 */
using UnityEngine;

/// <summary>
/// Jump in uplay script.
/// </summary>
public class JIUplayScriptV2 : MonoBehaviour
{
    public delegate void OnShowHouseruleLockStateDelegate(bool _isLocked);
    public delegate void OnKeepGameobjectDelegate(bool _isKeep);
    public delegate void OnHouseruleUnlockStateDelegate(bool _isUnlocking);

    public static event OnShowHouseruleLockStateDelegate OnShowHouseruleLockStateEvent;
    public static event OnKeepGameobjectDelegate OnKeepGameobjectEvent;
    public static event OnHouseruleUnlockStateDelegate OnHouseruleUnlockStateEvent;

    private bool m_isCurrentHouseruleLocked;

    public GameObject uplayObj { get { return gameObject; } }

    private void Start()
    {
        Houserule.OnShowHouseruleLockStateEvent += OnShowHouseruleLockState;
        bool _isUplayConnected = true;
        // The flag is set to true just above, so RegisterEvent runs on every Start.
        if (_isUplayConnected) RegisterEvent();
    }

    private void OnDestroy()
    {
         Houserule.OnShowHouseruleLockStateEvent -= OnShowHouseruleLockState;
         UnRegiterEvent();
    }

    private void RegisterEvent()
    {
        Valdemex.Util.SimpleSingleton<Valdemex.Components.EventManager>.Instance.Subscribe(new Valdemex.Components.OnSyncRewardJumpInCompleteEvent(), OnSyncRewardJumpInCompleteEventHandler);
    }
    private void UnRegiterEvent()
    {
        Valdemex.Util.SimpleSingleton<Valdemex.Components.EventManager>.Instance.Unsubscribe(new Valdemex.Components.OnSyncRewardJumpInCompleteEvent(), OnSyncRewardJumpInCompleteEventHandler);
    }
    private void gotoUplayUnlock()
    {
    }

    public void unlockJI(bool _result)
    {
        if (OnKeepGameobjectEvent != null) OnKeepGameobjectEvent(false);

        // The path is resolved from this object's parent, so the Jump-In houserule must sit at
        // that position in the hierarchy.
        Transform _jumpInTrans = transform.parent.Find("Container/Houserules/Jump-In");
        GeneralArrowSwitcher _gas = _jumpInTrans.GetComponent<GeneralArrowSwitcher>();
        if (_result)
        {
            m_isCurrentHouseruleLocked = false;
            // After a success, the handler is removed, so later completion events no longer reach
            // this object.
            UnRegiterEvent();
            _gas.gameObject.GetComponent<Houserule>().Unlock();
            _gas.gameObject.GetComponent<Houserule>().init(true);
            _gas.gameObject.GetComponent<GeneralArrowSwitcher>().ToggleRight();
            if (OnShowHouseruleLockStateEvent != null) OnShowHouseruleLockStateEvent(false);
        }
        else
        {
            m_isCurrentHouseruleLocked = true;
            _gas.gameObject.GetComponent<Houserule>().Lock(false);
            // A failure relocks the houserule and returns its switcher to its default state.
            _gas.SetDefault();
        }

        // Raised after both outcomes with false, which clears the input block in
        // HouserulesController.
        if (OnHouseruleUnlockStateEvent != null) OnHouseruleUnlockStateEvent(false);
    }

    private void OnSyncRewardJumpInCompleteEventHandler(Valdemex.Components.EventBase _data)
    {
        Valdemex.Components.OnSyncRewardJumpInCompleteEvent _rewardData = _data as Valdemex.Components.OnSyncRewardJumpInCompleteEvent;
        // IsSucceed on the reward event decides whether unlockJI unlocks or relocks.
        unlockJI(_rewardData.IsSucceed);
    }

    private void OnShowHouseruleLockState(bool _isLock)
    {
        m_isCurrentHouseruleLocked = _isLock;
    }
}
