/*
 * Shows one choice from a sorted key-to-string list on a label and lets left and right arrows step
 * through it, with idx holding the position of the shown entry, not its key. When the Evt_ server
 * delegates are assigned, each step writes the neighbouring key through them and reads the value
 * back, so the display follows whatever the other side stored; without them idx moves locally.
 * After a player step the arrow states are updated, a short scale effect plays, the parent is
 * messaged and Evt_OnValueChangedByPlayer fires. Lock children found by name can block input.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GallaNix;
using GallaNix.Localization;
using UNOSave;
using GamepadInput;

public class GeneralArrowSwitcher : MonoBehaviour {
    /// <summary>
    /// Position in mappingList, not a key; getValue returns this position, and refresh leaves it at
    /// -1 when the value read from the server has no entry.
    /// </summary>
    private int idx = DEFAULT_VALUE_LOCAL;
    /// <summary>
    /// An index, not a key: SetDefault without server delegates shows the first entry in key order,
    /// whatever that key is.
    /// </summary>
    private const int DEFAULT_VALUE_LOCAL = 0;
    private SortedList<int, string> mappingList;    //show which value_string

    public delegate void SetValueDelegate(int _value);
    public delegate int GetValueDelegate();
    public delegate void SetDefaultDelegate();

    public SetValueDelegate Evt_SetValueToServer;
    public GetValueDelegate Evt_GetValueFromServer;
    public SetDefaultDelegate Evt_SetDefaultToServer;
    public System.Action Evt_OnValueChangedByPlayer;
    public System.Func<bool> Evt_IsDefault;

    public System.Func<bool> Evt_IsEnable;

    public GeneralArrowSwitcher()
    {
        // Default two-entry list used until SetMappingList or setMappingListAndSetDefault replaces
        // it; here keys 0 and 1 are also positions 0 and 1.
        SortedList<int, string> _mappingList = new SortedList<int, string>();
        _mappingList.Add(0, "UI_HELPOPTIONS_03_OPTIONC_CHOICEB");
        _mappingList.Add(1, "UI_HELPOPTIONS_03_OPTIONC_CHOICEA");
        mappingList = _mappingList;
    }

    //get set
    public bool Locked
    {
        // A visible TrailLock child wins; otherwise LockOverlay decides, and a switcher with
        // neither child counts as unlocked.
        get
        {
            if (lockTrailVersion != null)
            {
                if (lockTrailVersion.gameObject.activeSelf)
                    return true;
            }

            if (lockOverlay == null) return false;

            return lockOverlay.gameObject.activeSelf;
        }
    }

    //== component ==
    [SerializeField] UIButton leftArrow;
    [SerializeField] UIButton rightArrow;
    [SerializeField] Transform ArrowRoot;

    /// <summary>
    /// Looked up by child name on every access, so the children must keep the names Text,
    /// LockOverlay and TrailLock.
    /// </summary>
    Transform valueText
    {
        get { return transform.Find("Text"); }
    }

    Transform lockOverlay
    {
        get { return transform.Find("LockOverlay"); }
    }

    Transform lockTrailVersion
    {
        get { return transform.Find("TrailLock"); }
    }
    //== component ==

    // Use this for initialization
    void Start () {
        // refresh runs before the tweens are set up; it touches only the label and the arrows'
        // enabled states.
        refresh();
        InitArrowTweenScale();
    }

    public void refresh()
    {
        // Without a read delegate the label is left as it is and only the arrow states are
        // recomputed from the current idx.
        if (Evt_GetValueFromServer != null)
        {
            int _value = Evt_GetValueFromServer();

            // Example with the default list: the server returns 1, IndexOfKey gives 1, the label
            // shows the second string, and updateArrows disables the right arrow and enables the
            // left. A value with no entry returns early, skipping the label and the arrows.
            idx = mappingList.IndexOfKey(_value);
            if (idx < 0)
            {
                return;
            }

            string _string = mappingList.Values[idx];

            //如果开关出于关闭状态，则只显示当前值
            if (Evt_IsEnable != null)
            {
                if (!Evt_IsEnable())
                {
                    // The list's contents are replaced in place, so later refreshes and toggles
                    // see only this single entry until a new list is set; idx becomes 0 and both
                    // arrows end up disabled.
                    mappingList.Clear();
                    mappingList.Add(_value, _string);
                    idx = mappingList.IndexOfKey(_value);
                }
            }

            string textString = _string;

            UILabel label = valueText.GetComponent<UILabel>();
            if (label != null)
            {
                label.text = textString;
            }
        }

        updateArrows();
    }

    /// <summary>
    /// Swaps the list and at once resets to its default entry, which updates the label and arrows
    /// and notifies the parent.
    /// </summary>
    public void setMappingListAndSetDefault(SortedList<int, string> _list)
    {
        mappingList = _list;
        SetDefault();
    }

    /// <summary>
    /// Only swaps the list; idx and the label keep their old state until refresh or SetDefault
    /// runs.
    /// </summary>
    public void SetMappingList(SortedList<int, string> _list)
    {
        mappingList = _list;
    }

    public int getValue()
    {
        return idx;
    }

    void sendMessageOnIdxChanges()
    {
        // The index is wrapped in an object array because SendMessage passes a single argument;
        // DontRequireReceiver lets the call go unanswered without an error. A parent transform
        // must exist.
        object[] parms = new object[1] { idx };
        transform.parent.SendMessage("OnArrowSwitcherIdxChanges", parms, SendMessageOptions.DontRequireReceiver);
    }

    //更新三角按钮能否点击的状态
    void updateArrows()
    {
        // With N entries, right is enabled for positions 0 to N-2 and left for 1 to N-1; a
        // one-entry list disables both.
        bool _rEnable = idx < mappingList.Count - 1;
        if (rightArrow != null)
        {
            rightArrow.isEnabled = _rEnable;
        }

        bool _lEnable = idx > 0;
        if(leftArrow != null)
        {
            leftArrow.isEnabled = _lEnable;
        }        
    }

    /// <summary>
    /// Ignored while the component is disabled or Locked; at position 0 nothing happens at all, so
    /// no effect, message or callback fires.
    /// </summary>
    [ContextMenu("ToggleLeft")]
    public void ToggleLeft()
    {
        if (this.enabled == false) return;

        if (Locked) return;

        if (idx > 0)
        {
            string _string;

            if (Evt_SetValueToServer != null && Evt_GetValueFromServer != null)
            {
                // The neighbouring key is offered to the server and idx is rebuilt from what the
                // server reports, so the label shows the stored value rather than the requested
                // one.
                int key = mappingList.Keys[idx - 1];
                Evt_SetValueToServer(key);

                int newValue = Evt_GetValueFromServer();
                idx = mappingList.IndexOfKey(newValue);
                _string = mappingList.Values[idx];
            }
            else
            {
                // Local mode: the pre-decrement moves idx first, then the new entry is read.
                _string = mappingList.Values[--idx];
            }

            UILabel label = valueText.GetComponent<UILabel>();
            if (label != null)
            {
                label.text = _string;
            }

            // The label and arrows are updated before the parent message and the player callback,
            // so their handlers see the new state.
            ProcessArrowPressedEffect(true);

            updateArrows();

            sendMessageOnIdxChanges();

            if (Evt_OnValueChangedByPlayer != null)
            {
                Evt_OnValueChangedByPlayer();
            }
        }

    }

    /// <summary>
    /// Mirrors ToggleLeft toward the end of the list, playing the right arrow's pressed effect.
    /// </summary>
    [ContextMenu("ToggleRight")]
    public void ToggleRight()
    {
        if (this.enabled == false) return;

        if (Locked) return;

        if (idx < mappingList.Count - 1)
        {
            string _string;

            if (Evt_SetValueToServer != null && Evt_GetValueFromServer != null)
            {
                int key = mappingList.Keys[idx + 1];
                Evt_SetValueToServer(key);

                int newValue = Evt_GetValueFromServer();
                idx = mappingList.IndexOfKey(newValue);
                _string = mappingList.Values[idx];
            }
            else
            {
                _string = mappingList.Values[++idx];
            }

            UILabel label = valueText.GetComponent<UILabel>();
            if (label != null)
            {
                label.text = _string;
            }

            ProcessArrowPressedEffect(false);

            updateArrows();

            sendMessageOnIdxChanges();

            if (Evt_OnValueChangedByPlayer != null)
            {
                Evt_OnValueChangedByPlayer();
            }
        }
    }

    /// <summary>
    /// Sends a KEY_WORD packet with a negative Dpad axis value before toggling locally and returns
    /// that packet's CurrentSyn; -1 means disabled or locked and nothing was sent. The packet goes
    /// out even when idx is already 0 and the local toggle does nothing.
    /// </summary>
    public double ToggleLeftSyncWithConsole()
    {
        double _syns = -1;
        if (this.enabled == false) return _syns;

        if (Locked) return _syns;
        PL_MessageBase _MessageBase = new PL_MessageBase(GamePad.Button.None, GamePad.Trigger.None, GamePad.Axis.Dpad, -0.5f, 0);
        _syns = _MessageBase.CurrentSyn;
        GallaNix.NetworksManager.Instance.SendData(DataPackageType.KEY_WORD, _MessageBase);
        ToggleLeft();
        return _syns;
    }
    public double ToggleRightSyncWithConsole()
    {
        double _syns = -1;
        if (this.enabled == false) return _syns;

        if (Locked) return _syns;
        // Same as the left version, with a positive Dpad axis value and ToggleRight.
        PL_MessageBase _MessageBase = new PL_MessageBase(GamePad.Button.None, GamePad.Trigger.None, GamePad.Axis.Dpad, 0.5f, 0);
        _syns = _MessageBase.CurrentSyn;
        GallaNix.NetworksManager.Instance.SendData(DataPackageType.KEY_WORD, _MessageBase);
        ToggleRight();
        return _syns;
    }


    /// <summary>
    /// Takes the server's default when both the default and read delegates exist, otherwise falls
    /// back to position 0. Unlike the toggles it skips the enabled and Locked checks and the
    /// pressed effect, but still notifies the parent.
    /// </summary>
    [ContextMenu("SetDefault")]
    public void SetDefault()
    {
        string _string;

        if (Evt_SetDefaultToServer != null 
            && Evt_GetValueFromServer != null)
        {   
            Evt_SetDefaultToServer();

            int newValue = Evt_GetValueFromServer();
            idx = mappingList.IndexOfKey(newValue);
            _string = mappingList.Values[idx];
        }
        else
        {
            _string = mappingList.Values[DEFAULT_VALUE_LOCAL];
            idx = DEFAULT_VALUE_LOCAL;
        }
        
        UILabel label = valueText.GetComponent<UILabel>();
        if (label != null)
        {
            label.text = _string;
        }

        updateArrows();

        sendMessageOnIdxChanges();
    }

    /// <summary>
    /// Unlock leaves TrailLock as it is, so a switcher that was trail-locked still reports Locked.
    /// ArrowRoot must be assigned in the inspector and the LockOverlay child must exist.
    /// </summary>
    [ContextMenu("Unlock")]
    public void Unlock()
    {
        lockOverlay.gameObject.SetActive(false);
        ArrowRoot.gameObject.SetActive(true);
        valueText.gameObject.SetActive(true);
    }

    [ContextMenu("Lock")]
    public void Lock()
    {
        lockOverlay.gameObject.SetActive(true);
        ArrowRoot.gameObject.SetActive(false);
        valueText.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides the overlay, arrows and value and shows TrailLock, which Locked checks first.
    /// </summary>
    [ContextMenu("TrailLock")]
    public void TrailLock()
    {
        lockOverlay.gameObject.SetActive(false);
        ArrowRoot.gameObject.SetActive(false);
        valueText.gameObject.SetActive(false);
        lockTrailVersion.gameObject.SetActive(true);
    }

    /// <summary>
    /// Rewrites the label from the current idx without calling the server or touching the arrows;
    /// an empty list is skipped.
    /// </summary>
    public void updateTextWhenLanguageChange()
    {
        if (mappingList.Count <= 0) return;

        string _string = mappingList.Values[idx];
        UILabel label = valueText.GetComponent<UILabel>();
        if (label != null)
        {
            label.text = _string;
        }
    }

    /// <summary>
    /// Rest scale is 1.1; each arrow's tween shrinks it to 0.9 over 0.1 seconds, once. The tween is
    /// added when missing and left disabled so it does not play on start, and
    /// PlayArrowPressedEffect relies on it being present.
    /// </summary>
    private void InitArrowTweenScale()
    {
        if (leftArrow != null)
        {
            leftArrow.transform.localScale = new Vector3(1.1f, 1.1f, 1f);
            var tweenScale = leftArrow.transform.GetComponent<TweenScale>();
            if (tweenScale == null) tweenScale = leftArrow.transform.gameObject.AddComponent<TweenScale>();
            tweenScale.enabled = false;
            tweenScale.from = new Vector3(1.1f, 1.1f, 1f);
            tweenScale.to = new Vector3(0.9f, 0.9f, 1f);
            tweenScale.duration = 0.1f;
            tweenScale.style = UITweener.Style.Once;
        }

        if (rightArrow != null)
        {
            rightArrow.transform.localScale = new Vector3(1.1f, 1.1f, 1f);
            var tweenScale = rightArrow.transform.GetComponent<TweenScale>();
            if (tweenScale == null) tweenScale = rightArrow.transform.gameObject.AddComponent<TweenScale>();
            tweenScale.enabled = false;
            tweenScale.from = new Vector3(1.1f, 1.1f, 1f);
            tweenScale.to = new Vector3(0.9f, 0.9f, 1f);
            tweenScale.duration = 0.1f;
            tweenScale.style = UITweener.Style.Once;
        }
        
    }

    private Coroutine m_arrowPressedEffectCoroutine = null;
    private void ProcessArrowPressedEffect(bool _isLeft)
    {
        // Stopping a running effect lets rapid presses restart it instead of running two
        // coroutines at once.
        if (m_arrowPressedEffectCoroutine != null)
        {
            StopCoroutine(m_arrowPressedEffectCoroutine);
            m_arrowPressedEffectCoroutine = null;
        }
        m_arrowPressedEffectCoroutine = StartCoroutine(PlayArrowPressedEffect(_isLeft));
    }
    private IEnumerator PlayArrowPressedEffect(bool _isLeft)
    {
        // Both arrows are set back to rest scale before the pressed arrow's tween plays.
        if (leftArrow != null)
        {
            leftArrow.transform.localScale = new Vector3(1.1f, 1.1f, 1f);
        }
        if (rightArrow != null)
        {
            rightArrow.transform.localScale = new Vector3(1.1f, 1.1f, 1f);
        }

        if (_isLeft)
        {
            if (leftArrow != null)
            {
                leftArrow.transform.GetComponent<TweenScale>().PlayForward();
            }
        }
        else
        {
            if (rightArrow != null)
            {
                rightArrow.transform.GetComponent<TweenScale>().PlayForward();
            }
        }

        // The wait equals the tween's 0.1 second duration; after it the pressed arrow is set back
        // to rest scale and the coroutine handle is cleared.
        yield return new WaitForSeconds(0.1f);
        
        if (_isLeft)
        {
            if (leftArrow != null)
            {
                leftArrow.transform.localScale = new Vector3(1.1f, 1.1f, 1f);
            }
        }
        else
        {
            if (rightArrow != null)
            {
                rightArrow.transform.localScale = new Vector3(1.1f, 1.1f, 1f);
            }
        }

        m_arrowPressedEffectCoroutine = null;
        yield break;
    }
}
