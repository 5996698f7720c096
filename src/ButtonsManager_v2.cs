/*
 * Shows controller button tips from "button:key" strings. It spawns one tip prefab per entry under
 * this object, places them in rows by their measured widths, and can attach a timed hint to one
 * tip. Both ShowButtons overloads and ShowButtonsByMenuConfig go through innerShowBtns, which
 * either rebuilds at once or queues a short delayed rebuild. Every rebuild runs four steps in
 * order: destroy, spawn, lay out, hint check. Layout reads the buttonsList that spawning fills,
 * and the hint copies positions that layout sets. currentButtons maps button codes to spawned tips
 * and is what pressBtn and the hint look up, while the cached string and layout fields let
 * ResetLayout replay the last request.
 */
using System;
using UIFramework;
using UnityEngine;
using System.Collections.Generic;

public class ButtonsManager_v2 : MonoBehaviour 
{
	// true: any key could be pressed; false: only those buttons showed in the screen could be pressed;
	public bool AnyKeyPressable;

	/// <summary>
	/// Values index into BtnCode, so the order here must match that array; COUNT is the number of
	/// real buttons and bounds the loop in Start and the event check.
	/// </summary>
	public enum Btn
	{
		A = 0,
		B,
		Y,
		X,
		RB,
		LB,
		RT,
		LT,
		COUNT
	}
	
	/// <summary>
	/// Indexed by (int)Btn, e.g. Btn.RB is 4 and maps to "RB"; pressBtn uses the result as a key
	/// into currentButtons, so it must equal the code before ':' in shown entries.
	/// </summary>
	private static string[] BtnCode = { "A", "B", "Y", "X", "RB", "LB", "RT", "LT" };
	public delegate CustomizeParams GetCustomizeParams();

	/// <summary>
	/// Static, so one delegate is shared by every manager; layOutButtons calls it only for one-line
	/// layouts, and a null delegate or a null result keeps the defaults.
	/// </summary>
	public static GetCustomizeParams getCustomizeParams;
	/// <summary>
	/// Each field replaces one default in layOutButtons: gap between buttons, this object's local
	/// position, buttons per row, row count and the row-centring value.
	/// </summary>
	public class CustomizeParams
	{
		public float estimatedWidthPadding;
		public Vector3 btnMgrGOLocalPosition;
		public int colPerRow;
		public int totalRow;
		/// <summary>
		/// In layOutButtons this value is subtracted from the row index before scaling by the
		/// height padding, so it sets which row sits at y 0.
		/// </summary>
		public float hPivot;	// pivot of horizontal layout of the buttons: middle of width/2, left 0, middle 0.5, right 1;
	}

	/// <summary>
	/// Picks the x start of each row in layOutButtons: LEFT starts at 0, MIDDLE centres the row on
	/// 0, RIGHT ends it at 0.
	/// </summary>
	public enum Pivot
	{
		LEFT = 0,
		MIDDLE,
		RIGHT
	}
	
	private System.DateTime currentDT;

	/// <summary>
	/// Button code to spawned tip; a repeated code in one string overwrites the earlier entry here
	/// while buttonsList keeps both for layout.
	/// </summary>
	private Dictionary<string, GameObject> currentButtons;

	/// Key: valid estimated width of a button ; Value: corresponding game object
	private List<KeyValuePair<float, GameObject>> buttonsList = new List<KeyValuePair<float, GameObject>>();

	/// <summary>
	/// 0.7 is treated as the prefab's own size: generateButtonTipItem only calls SetButtonScale
	/// when the value differs from it.
	/// </summary>
	private float ButtonScale = 0.7f;
	/// <summary>
	/// Start fills it with one entry per Btn value, each stamped with the current time.
	/// </summary>
	private Dictionary<Btn, DateTime> btnRecords = new Dictionary<Btn, DateTime>();
	/// <summary>
	/// Time.time of the last accepted press per code for the 0.3 s throttle; cleared whenever tips
	/// are destroyed, so a freshly shown set starts unthrottled.
	/// </summary>
	private Dictionary<string, float> buttonLastPressTime;
	/// <summary>
	/// Counts delayed show requests still waiting; each request adds one frame's deltaTime per
	/// earlier pending request to its own delay, and the request decrements the count when it runs.
	/// </summary>
	private int orderNum;
	/// <summary>
	/// Zero, the default, leaves spawned tips on the prefab's own layer.
	/// </summary>
	private int ButtonLayer; // used to clone one into multiple cameras with different layers;

	/// <summary>
	/// When true, pressBtn reports false for every button; the tips stay visible.
	/// </summary>
	private bool isLocked;
	/// <summary>
	/// Last string passed to innerShowBtns; an identical repeat is skipped unless relayout is set,
	/// and both destroy methods empty it so the same set can be shown again.
	/// </summary>
	private string btnStringCache = string.Empty;
	/// <summary>
	/// These three are saved by innerShowBtns so ResetLayout can rebuild with the last request's
	/// settings.
	/// </summary>
	private Pivot layoutPivot = Pivot.MIDDLE;
	private bool layoutSplit;
	private bool layoutOneLine;

	#region Hint feature

	/// <summary>
	/// Set by ShowHintForButton and used at the next rebuild; HideHint only resets it when a hint
	/// object exists.
	/// </summary>
	private string hintCode;
	private string hintContent;

	private GameObject hintForButton;
	/// <summary>
	/// Handle of the 5-second auto-hide, kept so HideHint can stop it early.
	/// </summary>
	private Coroutine hintCoroutine;

	#endregion Hint feature

	#region APIs

	/// <summary>
	/// Only changes what pressBtn returns.
	/// </summary>
	public void lockBtnManger(bool _lock)
	{
		this.isLocked = _lock;
	}

	#endregion APIs

	#region MonoBehaviour's methods
	// Use this for initialization
	void Awake()
	{
		// Created here, before any Start runs, so other components can show buttons early;
		// OnDestroy sets both back to null.
		currentButtons = new Dictionary<string, GameObject>();
		buttonLastPressTime = new Dictionary<string, float>();
	}
	void Start()
	{
		for (int i = 0; i < (int)Btn.COUNT; i++)
		{
			btnRecords.Add((Btn)i, System.DateTime.Now);
		}

		// The same handler is removed again in OnDestroy.
		Valdemex.Util.SimpleSingleton<Valdemex.Components.EventManager>.Instance.Subscribe(new Valdemex.Components.ButtonPressEvent(), buttonPressAnimationHandler);
		orderNum = 0;
	}

	void OnDestroy()
	{
		if (currentButtons != null)
		{
			currentButtons.Clear();
			currentButtons = null;
		}
		if (buttonLastPressTime != null)
		{
			buttonLastPressTime.Clear();
			buttonLastPressTime = null;
		}

		// Stops the hide timer and returns any shown hint to the pool before this object goes
		// away.
		HideHint();

		Valdemex.Util.SimpleSingleton<Valdemex.Components.EventManager>.Instance.Unsubscribe(new Valdemex.Components.ButtonPressEvent(), buttonPressAnimationHandler);
	} 
	#endregion

	private void buttonPressAnimationHandler(Valdemex.Components.EventBase _evt)
	{
		// Events are ignored while this object is inactive in the hierarchy.
		if (!gameObject.activeInHierarchy)
		{
			return;
		}
		int _btnCode = (int)(_evt as Valdemex.Components.ButtonPressEvent).ButtonCode;
		// Codes at or past COUNT have no Btn value and are dropped.
		if (_btnCode >= (int)Btn.COUNT)
        {
            return;
        }

        if (checkPopupCover())
        {
            return;
        }

		Btn _btn = (Btn)_btnCode;
		playButtonAnimation(_btn);
	}

	private bool checkPopupCover()
	{
        return false;
    }
	
	/// <summary>
	/// Fires the "Press" trigger on every Animator found anywhere under every shown tip.
	/// </summary>
	private void playAnyKeyAnimation()
	{
		foreach (GameObject _go in currentButtons.Values)
		{
			Animator[] _components = _go.GetComponentsInChildren<Animator>();
			for (int i = 0, _count = _components.Length; i < _count; ++i)
			{
				_components[i].SetTrigger("Press");
			}
		}
	}

	private void playButtonAnimation(Btn _btn)
	{
	}

	/// <summary>
	/// The first press of a code is accepted and stamped. A later press is accepted only if more
	/// than 0.3 s of Time.time has passed, e.g. stamp 10.0, press at 10.25 is rejected without
	/// restamping, press at 10.31 is accepted and the stamp becomes 10.31.
	/// </summary>
	private bool checkButtonPlayable(string _btnCode)
	{
		if (buttonLastPressTime.ContainsKey(_btnCode))
		{
			float currentPlayTime = Time.time;
			float span = currentPlayTime - buttonLastPressTime[_btnCode];
			if (span > 0.3f)
			{// one button could only be pressed once every 0.3 seconds
				buttonLastPressTime[_btnCode] = Time.time;
				return true;
			}
			else
			{
				return false;
			}
		}
		else
		{
			buttonLastPressTime[_btnCode] = Time.time;
			return true;
		}
	}

	/// <summary>
	/// Returns true only when the button's code is among the spawned tips and the manager is
	/// unlocked. During the 0.2 s wait of a delayed show the tips do not exist yet, so presses
	/// report false.
	/// </summary>
	public bool pressBtn(Btn _btn, bool _ignoreDefaultSound = false, float _hangupTime = 0.8f)
	{
		string _btnCode = BtnCode[(int)_btn];

		bool _isKeyPressable = true;
		_isKeyPressable &= currentButtons.ContainsKey(_btnCode);
		_isKeyPressable &= !isLocked;
		return _isKeyPressable;
	}

	public void UpdateButtonLayer(string _layerName)
	{
		// Affects only tips spawned afterwards; existing tips keep their layer until the next
		// rebuild.
		ButtonLayer = LayerMask.NameToLayer(_layerName);
	}

	public void UpdateButtonSize(float _scale)
	{
		// Like the layer, it applies to tips spawned at the next rebuild.
		ButtonScale = _scale;
	}

	/// <summary>
	/// Joins the parallel arrays into one string and drops the trailing ';', e.g. {"A","B"} and
	/// {"OK","Back"} give "A:OK;B:Back"; _keys must be at least as long as _buttons.
	/// </summary>
	public void ShowButtons(string[] _buttons, string[] _keys, Pivot _pivot = Pivot.MIDDLE, bool isShowImmediately = false, bool _oneLine = false)
	{
		// convert to the standard string format
		string _convertedString = string.Empty;
		for (int i = 0, _count = _buttons.Length; i < _count; ++i)
		{
			_convertedString += _buttons[i] + ":" + _keys[i] + ";";
		}
		_convertedString = _convertedString.Substring(0, _convertedString.Length - 1);
		innerShowBtns(_convertedString, false, _pivot, isShowImmediately, false, _oneLine);
	}

	public void ShowButtons(string _button, string _key)
	{
		// Single tip using the two-label prefab, always centred and delayed.
		innerShowBtns(_button + ":" + _key, true, Pivot.MIDDLE, false, false, false);
	}

	/// <summary>
	/// Parses "A:OK;B:Back" back into parallel arrays and hands them to ShowButtons. An empty
	/// string returns without touching the current tips. Blank entries leave null slots in both
	/// arrays.
	/// </summary>
	public void ShowButtonsByMenuConfig(string _str, Pivot _pivot = Pivot.MIDDLE, bool isShowImmediately = false, bool _oneLine = false)
	{
		if (_str == string.Empty)
		{
			return;
		}

		string[] _btnAssignments = _str.Split(';');
		int _btnCount = _btnAssignments.Length;
		string[] _keys = new string[_btnCount], _actions = new string[_btnCount];

		for (int i = 0; i < _btnCount; i++)
		{
			if (_btnAssignments[i].Trim() == string.Empty)
			{
				continue;
			}

			string[] _btnParam = _btnAssignments[i].Split(':');
			_keys[i] = _btnParam[0];
			_actions[i] = _btnParam[1];
		}

		ShowButtons(_keys, _actions, _pivot, isShowImmediately, _oneLine);
	}

	/// <summary>
	/// The layout settings are saved before branching, so ResetLayout uses the newest request even
	/// while its delayed rebuild is still waiting.
	/// </summary>
	private void innerShowBtns(string _BtnStr, bool _split = false, Pivot _pivot = Pivot.MIDDLE, bool isShowImmediately = false, bool relayout = false, bool _oneLine = false)
	{
		// Skipping an identical string keeps shown tips from being destroyed and respawned;
		// relayout bypasses this for ResetLayout.
		if (btnStringCache == _BtnStr && !relayout)
		{
			return;
		}
		btnStringCache = _BtnStr;
		layoutPivot = _pivot;
		layoutSplit = _split;
		layoutOneLine = _oneLine;

		if (isShowImmediately)
		{
			innerDestroyBtns();

			spawnAndEstimateButtonsSize(_BtnStr, _split);

			layOutButtons(_pivot, _split, _oneLine);

			checkHintAvailable();
		}
		else
		{
			// With two requests already pending, orderNum becomes 3 and the delay is 0.2 + 2 ×
			// deltaTime, so queued rebuilds run in call order and the last call's tips remain.
			float _deltau = Time.deltaTime;
			Action _showBtns;

			orderNum++;

			// The lambda captures this call's arguments, so it rebuilds from them rather than from
			// the cache at the time it runs.
			_showBtns = () =>
			{
				orderNum--;
				innerDestroyBtns();
				spawnAndEstimateButtonsSize(_BtnStr, _split);
				layOutButtons(_pivot, _split, _oneLine);
				checkHintAvailable();
			};

			StartCoroutine(DelayToInvokeDoInRealTime(_showBtns, 0.2f + _deltau * (orderNum - 1)));
		}
	}

	/// <summary>
	/// StopAllCoroutines cancels every queued delayed show, delayed destroy and the hint timer on
	/// this behaviour, so nothing respawns tips after this call.
	/// </summary>
	public void destroyButtonsImmediately()
	{
		btnStringCache = string.Empty;
		StopAllCoroutines();
		innerDestroyBtns();
	}

	public void destroyButtons()
	{
		// Clearing the cache at once means a ShowButtons with the previous string is not skipped
		// during the 0.2 s wait.
		btnStringCache = string.Empty;

		Action _destroy = () =>
		{
			innerDestroyBtns();
		};

		StartCoroutine(DelayToInvokeDoInRealTime(_destroy, 0.2f));
	}

	/// <summary>
	/// Requires a UIPanel on this GameObject; every child of that object is destroyed, not only
	/// tips. Unity's Destroy takes effect at the end of the frame.
	/// </summary>
	private void innerDestroyBtns()
	{
		// Children are only destroyed when at least one tip is recorded; press times are cleared
		// either way.
		if (currentButtons != null && currentButtons.Count > 0)
		{
			currentButtons.Clear();
            Transform _bmTrans = gameObject.GetComponent(typeof(UIPanel)).gameObject.transform;
            if (_bmTrans != null)
            {
                for (int i = 0; i < _bmTrans.childCount; i++)
                {
                    Destroy(_bmTrans.GetChild(i).gameObject);
                }
            }
        }

		if (buttonLastPressTime != null)
		{
			buttonLastPressTime.Clear();
		}
	}

	/// <summary>
	/// Spawns one tip item per "button:key" entry, in order, keeping each one's estimated width for
	/// the layout and the item under its button code for presses and hints. Blank entries spawn
	/// nothing.
	/// </summary>
	private void spawnAndEstimateButtonsSize(string _BtnStr, bool _split)
	{
		// Cleared first so layout indexes cover only this call's entries.
		buttonsList.Clear();

		string[] _btnAssignments = _BtnStr.Split(';');
		for (int i = 0; i < _btnAssignments.Length; i++)
		{
			// A limit of 2 keeps further colons in the text, e.g. "A:Time: 5" gives code "A" and
			// text "Time: 5"; an entry without ':' gets empty text.
			string[] _btnParam = _btnAssignments[i].Split(new char[] { ':' }, 2);
			if (_btnParam[0].Trim() == string.Empty)
			{
				continue;
			}

			GameObject _btn = generateButtonTipItem(_btnParam[0], _btnParam.Length > 1 ? _btnParam[1] : string.Empty, _split);
			if (_btn != null)
			{
				currentButtons[_btnParam[0]] = _btn;
			}
		}
	}

	/// <summary>
	/// Returns null, adding nothing to buttonsList, when the prefab is missing. Otherwise the tip
	/// joins buttonsList in spawn order, which is the order layOutButtons places them in.
	/// </summary>
	private GameObject generateButtonTipItem(string _btnType, string _content, bool _split)
	{
		string _btnPath = string.Empty;

		if (_split)
		{
			_btnPath = "Theme/Common/Buttons/MenuButton_Two_Label";
		}
		else
		{
			_btnPath = "Theme/Common/Buttons/MenuButtonTip";
		}

		UnityEngine.Object _btnPrefab = Resources.Load(_btnPath, typeof(GameObject));

		if (_btnPrefab == null)
		{
			return null;
		}

        GameObject _instance = Instantiate(_btnPrefab) as GameObject;
        // Passing false keeps the prefab's local transform relative to this object instead of its
        // world position.
        _instance.transform.SetParent(transform, false);

        if (ButtonLayer != 0)
        {
            GallaNix.Util.SetLayerRecursively(_instance, ButtonLayer);
        }

        // The prefab root must carry MenuButtonTipItem.
        MenuButtonTipItem _tipCpnt = _instance.GetComponent<MenuButtonTipItem>();
		_tipCpnt.SetContent(_btnType, _content);

		if (ButtonScale != 0.7f)
		{
			_tipCpnt.SetButtonScale(ButtonScale);
		}
		float _estimatedTextWidth = _tipCpnt.GetTextSize();
		if (_split)
		{
			// For split tips the text offset, not the text size, becomes the width used in layout.
			_estimatedTextWidth = _tipCpnt.GetTextOffset();
		}
		buttonsList.Add(new KeyValuePair<float, GameObject>(_estimatedTextWidth, _instance));

		return _instance;
	}

	/// <summary>
	/// Defaults allow up to 3 buttons per row, with a row count of ceil(count / 3). The centring
	/// value is (rows − 1) / 2, e.g. 5 buttons give 2 rows with centring 0.5, so the rows get y
	/// offsets of −0.5 and +0.5 before the sign each pivot applies. Each row's first button takes
	/// the pivot offset and each later one sits at its left neighbour's x plus that neighbour's
	/// width plus 2.5.
	/// </summary>
	private void layOutButtons(Pivot _pivot, bool _split = false, bool _oneLine = false)
	{
		float _widthPadding = 2.5f;
		float _heightPadding = 1;
		Vector3 _btnMgrGOLocalPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);	// default values

		int _colPerRow = 3;	// maximum count per row
		// Ceiling division, e.g. 7 buttons: 7 % 3 = 1, so 7 / 3 + 1 = 3 rows.
		int _totalRow = buttonsList.Count % _colPerRow == 0 ? buttonsList.Count / _colPerRow : buttonsList.Count / _colPerRow + 1;
		float _hPivot = (_totalRow - 1) / 2.0f;
		if (_oneLine)
		{
			if (getCustomizeParams != null)
			{
				CustomizeParams _paramsRes = getCustomizeParams();
				if (_paramsRes != null)
				{
					_widthPadding = _paramsRes.estimatedWidthPadding;
					_btnMgrGOLocalPosition = _paramsRes.btnMgrGOLocalPosition;
					_colPerRow = _paramsRes.colPerRow;
					_totalRow = _paramsRes.totalRow;
					_hPivot = _paramsRes.hPivot;
				}
			}
		}
		// loop row
		for (int _loopRow = 0; _loopRow < _totalRow; ++_loopRow)
		{
			float _totalWidth = 0;
			int _startIndex = _loopRow * _colPerRow;
			// Holds the row's exclusive end index, not a count, e.g. row 1 of 5 buttons: start 3,
			// end min(6, 5) = 5.
			int _thisRowCount = Mathf.Min(_startIndex + _colPerRow, buttonsList.Count);
			for (int _currBtnIndex = _startIndex; _currBtnIndex < _thisRowCount; ++_currBtnIndex)
			{
				_totalWidth += buttonsList[_currBtnIndex].Key;
			}
			// A row of n buttons has n − 1 gaps, e.g. widths 2 and 3 give 2 + 3 + 2.5 = 7.5.
			_totalWidth += _widthPadding * (_thisRowCount - _startIndex - 1);

			Vector3 _offset = Vector3.zero;

			if (_pivot == Pivot.LEFT)
			{
				_offset = -new Vector3(0, (_loopRow - _hPivot) * _heightPadding, 0);
			}
			else if (_pivot == Pivot.MIDDLE)
			{
				if (_split)
				{
					// Unlike the other cases, the split case does not negate, so x starts at
					// +width/2 and y is (row − centring) × height padding.
					_offset = new Vector3(_totalWidth / 2, (_loopRow - _hPivot) * _heightPadding, 0);
				}
				else
				{
					_offset = -new Vector3(_totalWidth / 2, (_loopRow - _hPivot) * _heightPadding, 0);
				}
			}
			else if (_pivot == Pivot.RIGHT)
			{
				_offset = -new Vector3(_totalWidth, (_loopRow - _hPivot) * _heightPadding, 0);
			}

			// loop column
			for (int _loopCol = _startIndex; _loopCol < _thisRowCount; ++_loopCol)
			{
				// first one
				if (_loopCol % _colPerRow == 0)
				{
					// Row starts are set directly; every other button is chained from its left
					// neighbour, so this loop must run left to right.
					buttonsList[_loopCol].Value.transform.localPosition = _offset;
					continue;
				}

				Vector3 _posOffset = new Vector3(buttonsList[_loopCol - 1].Key + _widthPadding, 0, 0);
				buttonsList[_loopCol].Value.transform.localPosition = buttonsList[_loopCol - 1].Value.transform.localPosition + _posOffset;
			}

			// Runs once per row and sets the default (this object's current position) or the
			// custom position; with zero rows it is not set.
			base.transform.localPosition = _btnMgrGOLocalPosition;
		}
	}
	
	public void ResetLayout()
	{
		// With no tips spawned there is nothing to rebuild; otherwise relayout is true, so the
		// identical cached string is not skipped.
		if (currentButtons.Count > 0)
		{
			innerShowBtns(btnStringCache, layoutSplit, layoutPivot, true, true, layoutOneLine);
		}
	}

	/// <summary>
	/// Call after a specified real-world time interval in seconds.
	/// </summary>
	public System.Collections.IEnumerator DelayToInvokeDoInRealTime(System.Action action, float delaySeconds)
	{
		// Because it runs on this behaviour, StopAllCoroutines or deactivating the GameObject
		// cancels the wait, and the action then never runs.
		yield return StartCoroutine(GallaNix.AnimationController.WaitForRealSeconds(delaySeconds));
		action();
	}


	#region Hint Feature

	/// <summary>
	/// Show a hint for a button, which will hide after 5 seconds.
	/// </summary>
	/// <param name="_hintContent">Content for showing with "Localization.LocalizationManager.Instance.GetTermTranslation".</param>
	public void ShowHintForButton(string _btnCode, string _hintContent)
	{
		Debug.Log("ButtonsManager_v2 : ShowHintForButton -> " + _btnCode);

		hintCode = _btnCode;
		hintContent = _hintContent;
	}

	/// <summary>
	/// Runs after layout so the hint can copy the tip's laid-out x. The prefab's first child must
	/// hold a UILabel, whose text is the localized hintContent. hintCode stays set until HideHint,
	/// so each rebuild before then shows the hint again.
	/// </summary>
	private void checkHintAvailable()
	{
		if (hintCode != null && hintCode != string.Empty && currentButtons.ContainsKey(hintCode))
		{
			// Spawn hint prefab
			GameObject _pre = Valdemex.Util.SimpleSingleton<Valdemex.Util.PreloadSystem>.Instance.GetPrefab("Prefabs/HintForMenuButton");
			ObjectPoolExtensions.CreatePool(_pre);
			GameObject _hint = ObjectPoolExtensions.Spawn(_pre, Vector3.zero, Quaternion.identity);
			_hint.transform.SetParent(transform);

			GameObject _btn = currentButtons[hintCode];
			Vector3 _hintPos = _btn.transform.localPosition;
			// The height is fixed rather than taken from the tip, so the hint sits at y 0.6 over
			// any row.
			_hintPos.y = 0.6f;
			_hint.transform.localPosition = _hintPos;
			_hint.transform.localScale = new Vector3(0.012f, 0.012f, 0.012f);
			GameObject _child = _hint.transform.GetChild(0).gameObject;

            _child.GetComponent<UILabel>().text = GallaNix.Localization.LocalizationManager.Instance.GetTermTranslation(hintContent);
			hintForButton = _hint;

			hintCoroutine = StartCoroutine(delayHideHint());
		}
	}

	/// <summary>
	/// The timer is stopped before recycling, so it cannot run HideHint a second time. If no hint
	/// object exists, hintCode is kept and a stored request still waits for its rebuild.
	/// </summary>
	public void HideHint()
	{
		if (hintCoroutine != null)
		{
			StopCoroutine(hintCoroutine);
			hintCoroutine = null;
		}

		if (hintForButton != null)
		{
			ObjectPoolExtensions.Recycle(hintForButton);
			hintForButton = null;
			hintCode = string.Empty;
		}
	}

	System.Collections.IEnumerator delayHideHint()
	{
		// WaitForSeconds uses scaled time, so with timeScale 0 the hint stays until HideHint is
		// called directly.
		yield return new WaitForSeconds(5);
		HideHint();
	}

	#endregion Hint Feature
}
