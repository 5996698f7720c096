/*
 * Drives one house-rule toggle in a menu by turning its child GameObjects on and off: the enabled
 * and disabled visuals, their highlights, a check mark and a lock icon. Each public state change
 * (init, SetFocus, SetBlur, Lock, Unlock, TrailLock, Select) writes the flags and then calls
 * UpdateUI. UpdateUI runs SetLock, SetCheck and SetState in that order. While the rule is focused,
 * it also raises static events that report the lock state, the description key and a hint string.
 * Select flips the enabled flag unless the rule is locked, moves the arrow switcher, refocuses the
 * rule and plays a scale tween. When that tween finishes, the check-mark tween plays and a
 * controller coroutine starts.
 */
using System;
using UnityEngine;
using GallaNix;
using Valdemex.Util;

[ExecuteInEditMode]
public class Houserule : MonoBehaviour
{
    public GameSetting.eHouseRules m_houserule;

    public GameObject m_enableGO;
	public GameObject m_highlightEnableGO;

    public GameObject m_disableGO;
	public GameObject m_highlightDisableGO;

	public GameObject m_checkGO;
	public GameObject m_lockGO;
    public GameObject m_lockTrailVersion;

	public string m_descriptionKey;

    public bool m_isEnabled;
    public bool m_isFocused;
    public bool m_isLocked;
	public bool m_isDefaultFocused;
    /// <summary>
    /// Not serialized, so it starts false on every load and only TrailLock sets it.
    /// </summary>
    [NonSerialized]
    public bool m_isTrailLocked;

	public bool m_isPlayAnimation;

	public delegate void OnHouseruleStateChangeDelegate (HouserulesController.EAction _action, string _buttonInfo);
	public static event OnHouseruleStateChangeDelegate OnHouseruleStateChangeEvent;

    public delegate void OnShowHouseruleDescriptionDelegate(string _key);
	public static event OnShowHouseruleDescriptionDelegate OnShowHouseruleDescriptionEvent;

    public delegate void OnShowHouseruleLockStateDelegate(bool _isLocked);
	public static event OnShowHouseruleLockStateDelegate OnShowHouseruleLockStateEvent;

	/// <summary>
	/// Default focus is applied only when the controller reports the select-house-rule action;
	/// otherwise the serialized flags stay as they are.
	/// </summary>
	void Awake()
	{
		if(HouserulesController.IsSelectHouseruleAction())
		{
			if(m_isDefaultFocused)
			{
				SetFocus();
			}
			else
			{
				SetBlur();
			}
		}
	}

	void Start()
	{

	}

	void Update()
	{
		
	}	

    public void init(bool _isEnabled){
        m_isEnabled = _isEnabled;
		UpdateUI();
    }

	/// <summary>
	/// Listeners hear about the rule in a fixed order: the lock-state event from SetLock, then the
	/// description event from SetState, then the hint below.
	/// </summary>
	void UpdateUI()
	{
	 	SetLock();
		SetCheck();
		SetState();

		// The hint goes out only while focused: an enabled rule sends the _OFF key, a disabled and
		// unlocked rule sends the _ON key, and a disabled and locked rule sends an empty string.
		if(m_isFocused)
		{
			if(m_isEnabled)
			{
				if(OnHouseruleStateChangeEvent != null)
				{
					OnHouseruleStateChangeEvent(HouserulesController.EAction.SelectHouserule, ";Unknown:UI_MAIN_MENU_RULE_OFF");
				}
			}
			else
			{
				if(OnHouseruleStateChangeEvent != null)
				{
					if(m_isLocked)
					{
						OnHouseruleStateChangeEvent(HouserulesController.EAction.SelectHouserule, string.Empty);
					}
					else
					{
						OnHouseruleStateChangeEvent(HouserulesController.EAction.SelectHouserule, ";Unknown:UI_MAIN_MENU_RULE_ON");
					}
				}
			}
		}
	}
	
	public void SetFocus()
	{
		m_isFocused = true;
		UpdateUI();
	}

	public void SetBlur()
	{
		m_isFocused = false;
		UpdateUI();
	}

    /// <summary>
    /// Turns all four visuals off so that SetState starts from a blank state; all four fields must
    /// be assigned.
    /// </summary>
    void ResetState()
    {
        m_enableGO.SetActive(false);
		m_highlightEnableGO.SetActive(false);

        m_disableGO.SetActive(false);
		m_highlightDisableGO.SetActive(false);
    }

    void SetState()
    {
        ResetState();

        if (m_isEnabled)
        {
            m_enableGO.SetActive(true);

            m_disableGO.SetActive(false);
			// Only the visual that matches the current value gets a highlight, and only while the
			// rule is focused.
			m_highlightEnableGO.SetActive(m_isFocused);
        }
        else
        {
            m_enableGO.SetActive(false);
            
            m_disableGO.SetActive(true);
			m_highlightDisableGO.SetActive(m_isFocused);
        }

		if(m_isFocused && OnShowHouseruleDescriptionEvent != null)
		{
			OnShowHouseruleDescriptionEvent(m_descriptionKey);
		}
	}

	/// <summary>
	/// The check mark shows only when the rule is both unlocked and enabled; a locked rule never
	/// shows it.
	/// </summary>
	void SetCheck()
	{
		if(!m_isLocked)
		{
			if(m_isEnabled)
			{
				m_checkGO.SetActive(true);
			}
			else
			{
				m_checkGO.SetActive(false);		
			}
		}
		else
		{
			m_checkGO.SetActive(false);
		}
	}

	/// <summary>
	/// The lock icon shows only when m_isLocked is true and m_isTrailLocked is false; a trail lock
	/// uses m_lockTrailVersion instead.
	/// </summary>
	void SetLock()
	{
		if(m_isLocked)
		{
			if(m_isTrailLocked)
			{
				m_lockGO.SetActive(false);	
			}
			else
			{
				m_lockGO.SetActive(true);
			}
		}
		else
		{
			m_lockGO.SetActive(false);
		}

		if(m_isFocused && OnShowHouseruleLockStateEvent != null)
		{
			OnShowHouseruleLockStateEvent(m_isLocked);
		}
	}

    /// <summary>
    /// Leaves m_isLocked unchanged, so the m_isTrailLocked guard in Select is what stops toggling,
    /// and the rule is forced off.
    /// </summary>
    public void TrailLock()
    {
        m_lockTrailVersion.SetActive(true);
        m_isTrailLocked = true;
        m_isEnabled = false;
		UpdateUI();

        m_lockGO.SetActive(false);
    }

	public bool IsLocked()
	{
		return m_isLocked;
	}

	/// <summary>
	/// Unlocking also forces the rule off, so a rule that has just been unlocked starts disabled.
	/// </summary>
	public void Unlock()
	{
		m_isLocked = false;
        m_isEnabled = false;
		UpdateUI();
	}

	public bool IsDefaultFocused()
	{
		return m_isDefaultFocused;
	}

    /// <summary>
    /// Both guards return before any focus change, switcher move or animation, so a locked rule
    /// gives no feedback at all.
    /// </summary>
    public void Select()
    {
        if(m_isTrailLocked)
        {
            return;
        }

		if(m_isLocked)
		{
			return;
		}

        // For example, false becomes true and the switcher moves right; a GeneralArrowSwitcher
        // must be on this GameObject.
        m_isEnabled = !m_isEnabled;
		
		if(m_isEnabled)
		{
		     gameObject.GetComponent<GeneralArrowSwitcher>().ToggleRight();
		}
		else
		{
		     gameObject.GetComponent<GeneralArrowSwitcher>().ToggleLeft();
		}
		
        // SetFocus runs UpdateUI, so the visuals show the new value and the focused events fire
        // again.
        SetFocus();

		PlaySelectAnimation();
	}

	public void Lock(bool _isManually = false)
	{
		m_isLocked = true;
        // A locked rule is always off, so it shows the disable visual and no check mark.
        m_isEnabled = false;
		UpdateUI();
	}

	void PlaySelectAnimation()
	{
		m_isPlayAnimation = true;

		// Resetting the factor to 0 makes the tween replay from the start on every select.
		gameObject.GetComponent<TweenScale>().tweenFactor = 0;

		EventDelegate _eventDelegate = new EventDelegate(OnPlaySelectAnimationDone);
		// The list is checked before adding, so repeated selects don't stack completion callbacks.
		if (! gameObject.GetComponent<TweenScale>().onFinished.Contains(_eventDelegate))
			gameObject.GetComponent<TweenScale>().onFinished.Add(_eventDelegate);

		gameObject.GetComponent<TweenScale>().PlayForward();
	}

	/// <summary>
	/// Runs when the scale tween finishes: it clears the flag, replays the check-mark tween from
	/// zero and starts the controller's coroutine on this MonoBehaviour.
	/// </summary>
	void OnPlaySelectAnimationDone()
	{
		m_isPlayAnimation = false;

		m_checkGO.GetComponent<TweenScale>().tweenFactor = 0;
		m_checkGO.GetComponent<TweenScale>().PlayForward();

		StartCoroutine(HouserulesController.Instance.DelayToggleWaitingMask());
	}
}
