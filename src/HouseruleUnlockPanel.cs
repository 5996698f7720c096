/*
 * Slides an unlock panel in when a house rule is locked and out when it is unlocked, by playing
 * its container's TweenPosition forward or in reverse. A match-setup switch does the same.
 * Lock-state events are ignored while the keep flag is set, but match-setup switches are not.
 * Because of ExecuteInEditMode, Awake and OnDestroy also run in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class HouseruleUnlockPanel : MonoBehaviour
{
    public GameObject       m_container;
    public GameObject       m_unlockButton;
	private	bool			m_isKeepGameobject = false;

    //=========================================================================

    // Use this for initialization
    void        Awake ()
    {
        // Anything placed under the unlock button in the scene is removed on every Awake,
        // including in the editor.
        NGUITools.DestroyChildren(m_unlockButton.transform);

        Houserule.OnShowHouseruleLockStateEvent         += OnShowHouseruleLockState;
		HouserulesController.OnShowHouseruleLockStateEvent	+= OnShowHouseruleLockState;
        JIUplayScriptV2.OnShowHouseruleLockStateEvent   += OnShowHouseruleLockState;        

		MSManagerV2.OnKeepGameobjectEvent			+= OnKeepGameobject;
		HouserulesController.OnKeepGameobjectEvent	+= OnKeepGameobject;
		JIUplayScriptV2.OnKeepGameobjectEvent		+= OnKeepGameobject;
        
        MSManagerV2.OnMatchSetupSwitchEvent			+= OnMatchSetupSwitch;
	}

    void        Start ()
    {
        // The tween is disabled so it does not play by itself from scene start. After that it runs
        // only through PlayForward or PlayReverse.
        m_container.GetComponent<TweenPosition>().enabled = false;
    }

    void    OnDestroy()
    {
        Houserule.OnShowHouseruleLockStateEvent         -= OnShowHouseruleLockState;
        HouserulesController.OnShowHouseruleLockStateEvent  -= OnShowHouseruleLockState;
        JIUplayScriptV2.OnShowHouseruleLockStateEvent       -= OnShowHouseruleLockState;

		MSManagerV2.OnKeepGameobjectEvent			-= OnKeepGameobject;
		HouserulesController.OnKeepGameobjectEvent	-= OnKeepGameobject;
		JIUplayScriptV2.OnKeepGameobjectEvent		-= OnKeepGameobject;
        
        MSManagerV2.OnMatchSetupSwitchEvent			-= OnMatchSetupSwitch;
        
        m_container.GetComponent<TweenPosition>().enabled = false;
    }

	void OnKeepGameobject(bool _isKeep)
	{
        m_isKeepGameobject = _isKeep;
	}
	
    void    OnShowHouseruleLockState(bool _isLocked)
    {
		if (m_isKeepGameobject)
		{
			return;
		}
        
        if (_isLocked)
        {
            Show();
        }
        else
        {
            Hide();
        }
	}

    void        Show()
    {
        m_container.GetComponent<TweenPosition>().PlayForward();
    }

    void        Hide ()
    {
        m_container.GetComponent<TweenPosition>().PlayReverse();
	}

    /// <summary>
    /// Unlike the lock-state handler, this one does not check m_isKeepGameobject.
    /// </summary>
    void OnMatchSetupSwitch(bool _show)
    {
        if (_show)
        {
            Show();
        }
        else
        {
            Hide();
        }
	}
}
