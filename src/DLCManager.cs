using UnityEngine;
using System.Collections;
using GallaNix;
using UNO;

/// <summary>
/// Singleton for the DLC theme screen. It fetches theme state from the server, tracks the selected
/// theme in Roller or Listing layout, and raises the events the other components subscribe to.
/// </summary>
public class DLCManager : MonoBehaviour {

	#region Data defines

	//Define for active theme
	[System.Serializable]
	public enum ScrollType
	{
		Roller		= 0,
		Listing		= 1,
		Unknow		= 2,
	}

	//Theme Item parameter for BackGround
	[System.Serializable]
	public class ThemeParameter
	{
		public Theme_Enum					ThemeName;
	}

	/// <summary>
	/// The themes IsCurrentSelectThemeFree treats as free.
	/// </summary>
	private System.Collections.Generic.List<Theme_Enum>
										FreeThemes							= new System.Collections.Generic.List<Theme_Enum> () {
																				  Theme_Enum.Winter
																				};

	#endregion

	#region Internal gameobject and data

	/// <summary>
	/// Replaced by a filtered copy in CheckDLCIsAvailable. Every item index used here and by
	/// subscribers is a position in that array.
	/// </summary>
	public ThemeParameter[]					ActiveTheme							= null;

	public ScrollType						ThemeItemCyclingType				= ScrollType.Roller;

	/// <summary>
	/// Set in Awake and cleared in OnDestroy; null outside that window.
	/// </summary>
	private static DLCManager				_instance							= null;
	public static DLCManager				Instance
	{
		get { return _instance; }
	}

	//Scroll Item Index 2 Index in List
	private System.Collections.Generic.Dictionary<int, int> m_scrollItemIndex2ScrollIndex;

	//Current Selected Item Index For Listing
	private int								m_currentSelectedItemIndexForListType;

	private string							m_currentDLCPageBtnContent			= string.Empty;

	#endregion

	//Active DLC Theme sync from Server
	public System.Collections.Generic.Dictionary<Theme_Enum, bool>
											m_ActiveThemes						= new System.Collections.Generic.Dictionary<Theme_Enum, bool> ();

	//Recorded Theme license for current lobby
	public System.Collections.Generic.Dictionary<Theme_Enum, bool>
											m_ThemeLicensed						= new System.Collections.Generic.Dictionary<Theme_Enum, bool> ();

	//Recorded DLC Theme View states for current lobby
	public System.Collections.Generic.Dictionary<string, bool>
											m_DLCThemeViewStats				= new System.Collections.Generic.Dictionary<string, bool> ();

	/// <summary>
	/// Set by RealStart. RequestDLCItemInfo keeps resending until it is true.
	/// </summary>
	private bool							m_isRecivedDLCItemInfo				= false;

	#region Delegates defines.

	public delegate void Init (ScrollType _type, System.Collections.Generic.Dictionary<int, int> _scrollItemIndex2ScrollIndex, int _currentIndex);
	public delegate void MoveUp (ScrollType _type, System.Collections.Generic.Dictionary<int, int> _scrollItemIndex2ScrollIndex, int _currentIndex, int _preSelectItemIndex);
	public delegate void MoveDown (ScrollType _type, System.Collections.Generic.Dictionary<int, int> _scrollItemIndex2ScrollIndex, int _currentIndex, int _preSelectItemIndex);
	public delegate void SelectThemeChanged (Theme_Enum _selectTheme);
	public delegate void UnlockThemeCard (Theme_Enum unlockTheme);
	public delegate void FinishOpenThemeCard (ScrollType _type, System.Collections.Generic.Dictionary<int, int> _scrollItemIndex2ScrollIndex, int _currentIndex);
	public delegate void StartPlayUnlockAnimation ();
	public delegate void FinishUnlock ();
	public delegate void BackMainMenu (ScrollType _type, System.Collections.Generic.Dictionary<int, int> _scrollItemIndex2ScrollIndex, int _currentIndex);
	public delegate void Destroy ();

	public event Init						onInit;
	public event MoveUp						onMoveUp;
	public event MoveDown					onMoveDown;
	public event SelectThemeChanged			onSelectThemeChanged;
	public event UnlockThemeCard			onUnlockThemeCard;
	public event FinishOpenThemeCard		onFinishOpenThemeCard;
	public event StartPlayUnlockAnimation	onStartPlayUnlockAnimation;
	public event FinishUnlock				onFinishUnlock;
	public event BackMainMenu				onBackMainMenu;
	public event Destroy					onDestroy;

	#endregion

	#region Life Cycle

	/// <summary>
	/// Listeners are added in Awake, so a sync reply can reach RealStart before Start runs.
	/// </summary>
	void Awake () {
		//Registe OBG Network Handler
		Valdemex.Util.SimpleSingleton<GallaNix.NetworksManager>.Instance.AddMessageListener((int)GallaNix.PL_eMessageType.Network_SyncDLCItemInfo, RealStart);
		Valdemex.Util.SimpleSingleton<GallaNix.NetworksManager>.Instance.AddMessageListener((int)GallaNix.PL_eMessageType.Network_DLCPurchased, OnStorePaySucess);

		_instance						= this;
	}

	/// <summary>
	/// The flag is set first so the retry loop stops even if the payload is not a sync message.
	/// Only an exact PL_MessageSyncDLCItemInfo type is accepted. A null or other payload keeps the
	/// previous stats and leaves ActiveTheme unfiltered. Filtering must come before
	/// InitScrollItemIndex so the map covers the same themes.
	/// </summary>
	private void RealStart(object _msg) {

		//Notify received RequestDLCItemInfo
		m_isRecivedDLCItemInfo	= true;

		//Get Sync Message
		if (_msg != null && _msg.GetType () == typeof (GallaNix.PL_MessageSyncDLCItemInfo))
		{
			//Get Message
			GallaNix.PL_MessageSyncDLCItemInfo			msg	= _msg as GallaNix.PL_MessageSyncDLCItemInfo;

			//Get stats
			m_ActiveThemes									= msg.ActiveThemes;
			m_ThemeLicensed									= msg.ThemeLicensed;
			m_DLCThemeViewStats								= msg.DLCThemeViewStats;

			//Checke DLC Available
			CheckDLCIsAvailable ();
		}

		//Init Scroll Item for any cycling type.
		InitScrollItemIndex ();

		//Notify when DLC init.
		if (onInit != null)
		{
			onInit (ThemeItemCyclingType, m_scrollItemIndex2ScrollIndex, m_currentSelectedItemIndexForListType);
		}

		//Notrify when selected theme card changed.
		if (onSelectThemeChanged != null)
		{
			onSelectThemeChanged (CheckCurrentSelectTheme ());
		}

	}

	// Use this for initialization
	void Start () {

		//Close Card deck component for DLC here
		GallaNix.MenuManagerUtil.toggleCardDeck(false);

		//Try to Request DLC Item info first, until server give the response
		m_isRecivedDLCItemInfo				= false;
		// Retries every second, not at the 0.3 s default.
		StartCoroutine (RequestDLCItemInfo (1f));

	}

	/// <summary>
	/// The flag is checked before each send, so nothing is sent if the reply is already in.
	/// </summary>
	private IEnumerator RequestDLCItemInfo (float _delayTime = 0.3f) {
		//keep sending request until response
		while (!m_isRecivedDLCItemInfo)
		{
			Valdemex.Util.SimpleSingleton<GallaNix.NetworksManager>.Instance.SendData((int)GallaNix.PL_eMessageType.Network_SyncDLCItemInfo, null);
			yield return new WaitForSeconds (_delayTime);
		}
		
		//Revert 3D Main menu state to unlockable again after open 2D DLC scene
		GallaNix.MainMenu3DEmbeddedContext context	= (GallaNix.MainMenu3DEmbeddedContext)UIFramework.UIManager.Instance.GetViewContextByViewName(UIFramework.eUIViewName.MainMenu3DEmbeddedView);
		if(context != null)
		{
			context.MobileFinishCurrentAction ();
		}
	}

	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// onDestroy is raised before _instance is cleared because subscribers unsubscribe through
	/// DLCManager.Instance.
	/// </summary>
	void OnDestroy () {

		//Open Card deck component for DLC here
		GallaNix.MenuManagerUtil.toggleCardDeck(true);

		//Notify BackMainMenu can destroy Allocated objects
		if (onDestroy != null)
		{
			onDestroy ();
		}

		//Stop All coroutine
		StopAllCoroutines ();

		//Unregiste OBG Network Handler
		Valdemex.Util.SimpleSingleton<GallaNix.NetworksManager>.Instance.RemoveMessageListener ((int)GallaNix.PL_eMessageType.Network_SyncDLCItemInfo, RealStart);
		Valdemex.Util.SimpleSingleton<GallaNix.NetworksManager>.Instance.RemoveMessageListener ((int)GallaNix.PL_eMessageType.Network_DLCPurchased, OnStorePaySucess);

		//Free scroll item index dic
		if (m_scrollItemIndex2ScrollIndex != null)
		{
			m_scrollItemIndex2ScrollIndex.Clear ();
			m_scrollItemIndex2ScrollIndex		= null;
		}
		m_currentSelectedItemIndexForListType	= 0;

		//clear instance
		_instance								= null;

		//Destroy self
		UnityEngine.Object.Destroy (this);

	}

	#endregion

	#region External Operation For DLC

	/// <summary>
	/// _msg is unboxed as Theme_Enum; any other payload throws InvalidCastException. The licence is
	/// recorded before selecting the bought theme, and the view moves to it before
	/// onFinishOpenThemeCard is raised.
	/// </summary>
	private void OnStorePaySucess (object _msg) {
		//Close Looping animation Of Might wheel after buy Theme item success before callback finsh buy animation
		GallaNix.MainMenu3DEmbeddedContext			context	= (GallaNix.MainMenu3DEmbeddedContext)(UIFramework.UIManager.Instance.GetViewContextByViewName (UIFramework.eUIViewName.MainMenu3DEmbeddedView));
		if (context != null)
		{
			//Toggle Bottom Waiting Circle animation
			context.ToggleWaitingMask (true, MainMenu3DEmbeddedContext.eSyncPromptInfoType.BottomRightWaitingCircle, -1, true);
		}

		//Get Card type
		Theme_Enum										msg		= (Theme_Enum)_msg;

		//Record the paid theme as licensed
		m_ThemeLicensed[msg]									= true;

		//Notify Clicked for buy Theme item success before callback finsh buy animation
		if (msg != CheckCurrentSelectTheme ())
		{
			NotifySelectItem (msg);
		}

		//Finish buy card
		if (onFinishOpenThemeCard != null)
		{
			onFinishOpenThemeCard (ThemeItemCyclingType, m_scrollItemIndex2ScrollIndex, m_currentSelectedItemIndexForListType);
		}

		//Update next tips
		UpdateBtnTips (false);
	}

	/// <summary>
	/// A theme with no entry gives false. FreeThemes is not consulted here.
	/// </summary>
	public bool IsAddtionalThemeLicensed (Theme_Enum _theme) {
		//check has licensed and current theme is free
		bool result			= false;
		m_ThemeLicensed.TryGetValue (_theme, out result);
		return result;
	}

	/// <summary>
	/// A theme missing from m_ActiveThemes counts as inactive. The remaining order is kept but
	/// positions shift: with three themes and only the second inactive, the third moves from 2 to
	/// 1.
	/// </summary>
	private void CheckDLCIsAvailable () {
		//Check DLC from Lobby which can show on UI
		System.Collections.Generic.List<ThemeParameter>	theme			= new System.Collections.Generic.List<ThemeParameter> ();
		for (int i = 0; i < ActiveTheme.Length; i++)
		{
			bool			isActive	= false;
			m_ActiveThemes.TryGetValue (ActiveTheme[i].ThemeName, out isActive);
			if (isActive)
			{
				theme.Add (ActiveTheme[i]);
			}
		}
		ActiveTheme							= theme.ToArray ();
	}

	#endregion

	#region Scroll Item Index Calculator

	/// <summary>
	/// The Roller map goes from item index to slot offset, where 0 is centred and items alternate
	/// +1, -1, +2, -2. For 5 themes this is {0:0, 1:1, 2:-1, 3:2, 4:-2}; for 4 it is {0:0, 1:1,
	/// 2:-1, 3:2}. Key 0 is added even when ActiveTheme is empty.
	/// </summary>
	private void InitScrollItemIndex () {
		switch (ThemeItemCyclingType)
		{
			case ScrollType.Roller:
			{
				//Register Clockwise activation profile rotation index
				m_scrollItemIndex2ScrollIndex			= new System.Collections.Generic.Dictionary<int, int> ();
				m_scrollItemIndex2ScrollIndex.Add (0, 0);
				int curCirclePos						= ActiveTheme.Length;
				for (int i = 1, angle = 1; i < curCirclePos; i++, angle++)
				{
					m_scrollItemIndex2ScrollIndex.Add (i, angle);
					if ((i + 1) < curCirclePos)
					{
						m_scrollItemIndex2ScrollIndex.Add ((i + 1), -1 * angle);
					}
					i++;
				}
				break;
			}
			case ScrollType.Listing:
			{
				// Listing leaves the map unset, so subscribers receive null and must use the
				// current index.
				m_currentSelectedItemIndexForListType		= 0;
				break;
			}
			default:
			{
				Debug.Log ("why did you choose [Unknow] cycling type for DLC?");
				break;
			}
		}
	}

	#endregion

	#region Notify Operations

	/// <summary>
	/// Clicking the already selected item requests a purchase when it is locked. Any other click
	/// selects that item.
	/// </summary>
	public void NotifySelectItem (int _clickedItemIndex) {
		if (m_currentSelectedItemIndexForListType == _clickedItemIndex)
		{
			//Try to Purchase Item
			if (!transform.Find ("ScrollView").GetComponent<ScrollViewController> ().CurrentSelectThemeIsUnlock (ThemeItemCyclingType, m_scrollItemIndex2ScrollIndex, m_currentSelectedItemIndexForListType))
			{
				TrytoPurchaseThemeCard ();
			}
		}
		else
		{
			//Call Plugin Api
			Valdemex.Util.SimpleSingleton<GallaNix.NetworksManager>.Instance.SendData((int)GallaNix.PL_eMessageType.Network_CheckSelectedThemeStats, _clickedItemIndex);

			//Direct Change Theme Item while we choose listing
			int curSelectedItemIndex					= m_currentSelectedItemIndexForListType;
			m_currentSelectedItemIndexForListType		= _clickedItemIndex;

			//Check Move Direction: the roller turns until the clicked item sits in the middle
			if (ThemeItemCyclingType == ScrollType.Roller)
			{
				// Each NotifyMoveUp lowers every offset by one, so these loops turn the roller
				// until the clicked item reaches 0.
				while (m_scrollItemIndex2ScrollIndex[_clickedItemIndex] > 0)
				{
					NotifyMoveUp (curSelectedItemIndex);
				}
				while (m_scrollItemIndex2ScrollIndex[_clickedItemIndex] < 0)
				{
					NotifyMoveDown (curSelectedItemIndex);
				}
			}
			else if (curSelectedItemIndex < m_currentSelectedItemIndexForListType)
			{
				NotifyMoveDown (curSelectedItemIndex);
			}
			else if (curSelectedItemIndex > m_currentSelectedItemIndexForListType)
			{
				NotifyMoveUp (curSelectedItemIndex);
			}
		}
	}

	public void NotifySelectItem (Theme_Enum _theme) {
		// GetIndexOfTheme returns 0 for a theme not in ActiveTheme, which selects the first item.
		NotifySelectItem (GetIndexOfTheme (_theme));
	}

	public void NotifyMoveUp (int _preSelectItemIndex) {
		switch (ThemeItemCyclingType)
		{
			case ScrollType.Roller:
			{
				//Get current item count
				int count						= m_scrollItemIndex2ScrollIndex.Count;

				//If current theme just have one item, should not recycling.
				if (count <= 1)
				{
					return;
				}

				//Get the Current Max Profile Position in vitual circle
				int maxIndex					= 0;
				for (int i = 0; i < count; i++)
				{
					// maxIndex ends on the item with the lowest offset after the decrement.
					if (--m_scrollItemIndex2ScrollIndex[i] < m_scrollItemIndex2ScrollIndex[maxIndex])
					{
						maxIndex				= i;
					}
				}

				//If all profile do not hard care the position of current Max profile Position in the virtual circle
				int newIndex					= int.MaxValue;
				if (count == 2)
				{
					newIndex				= 0;
				}
				else if (2 < count && count < 5)
				{
					newIndex				= 1;
				}
				else
				{
					newIndex				= 2;
				}

				//Check any profile hard care the position of the max profile
				int index							= 0;
				for (; index < count; index++)
				{
					//Should stop move up if any item care newIndex for the max profile.
					if (m_scrollItemIndex2ScrollIndex[index] == newIndex)
					{
						break;
					}
				}

				//Set position for new index if no item care it.
				if (index == count)
				{
					m_scrollItemIndex2ScrollIndex[maxIndex]		= newIndex;
				}

				//Notify
				if (onMoveUp != null)
				{
					onMoveUp (ThemeItemCyclingType, m_scrollItemIndex2ScrollIndex, m_currentSelectedItemIndexForListType, _preSelectItemIndex);
				}

				//Notrify when selected theme card changed.
				if (onSelectThemeChanged != null)
				{
					onSelectThemeChanged (CheckCurrentSelectTheme ());
				}
				break;
			}
			case ScrollType.Listing:
			{
				//Notify
				if (onMoveUp != null)
				{
					onMoveUp (ThemeItemCyclingType, m_scrollItemIndex2ScrollIndex, m_currentSelectedItemIndexForListType, _preSelectItemIndex);
				}

				//Notrify when selected theme card changed.
				if (onSelectThemeChanged != null)
				{
					onSelectThemeChanged (CheckCurrentSelectTheme ());
				}
				break;
			}
			default:
			{
				Debug.Log ("why did you choose [Unknow] cycling type for DLC?");
				break;
			}
		}
		
	}

	/// <summary>
	/// Mirrors NotifyMoveUp: every offset rises by one, and the highest item wraps to 0, -1 or -2
	/// if that slot is free. For 5 items, {0,1,-1,2,-2} becomes {1,2,0,3,-1}, and item 3 wraps to
	/// -2.
	/// </summary>
	public void NotifyMoveDown (int _preSelectItemIndex) {
		switch (ThemeItemCyclingType)
		{
			case ScrollType.Roller:
			{
				//Get current item count
				int count						= m_scrollItemIndex2ScrollIndex.Count;
				
				//If current theme just have one item, should not recycling.
				if (count <= 1)
				{
					return;
				}
				
				//Get the Current Max Profile Position in vitual circle
				int maxIndex					= 0;
				for (int i = 0; i < count; i++)
				{
					if (++m_scrollItemIndex2ScrollIndex[i] > m_scrollItemIndex2ScrollIndex[maxIndex])
					{
						maxIndex				= i;
					}
				}
				
				//If all profile do not hard care the position of current Max profile Position in the virtual circle
				int newIndex					= int.MinValue;
				if (count == 2)
				{
					newIndex				= 0;
				}
				else if (2 < count && count < 5)
				{
					newIndex				= -1;
				}
				else
				{
					newIndex				= -2;
				}
				
				//Check any profile hard care the position of the max profile
				int index							= 0;
				for (; index < count; index++)
				{
					//Should stop move down if any item care newIndex for the max profile.
					if (m_scrollItemIndex2ScrollIndex[index] == newIndex)
					{
						break;
					}
				}

				//Set position for new index if no item care it.
				if (index == count)
				{
					m_scrollItemIndex2ScrollIndex[maxIndex]		= newIndex;
				}

				//Notify
				if (onMoveDown != null)
				{
					onMoveDown (ThemeItemCyclingType, m_scrollItemIndex2ScrollIndex, m_currentSelectedItemIndexForListType, _preSelectItemIndex);
				}

				//Notrify when selected theme card changed.
				if (onSelectThemeChanged != null)
				{
					onSelectThemeChanged (CheckCurrentSelectTheme ());
				}
				break;
			}
			case ScrollType.Listing:
			{
				//Notify
				if (onMoveDown != null)
				{
					onMoveDown (ThemeItemCyclingType, m_scrollItemIndex2ScrollIndex, m_currentSelectedItemIndexForListType, _preSelectItemIndex);
				}

				//Notrify when selected theme card changed.
				if (onSelectThemeChanged != null)
				{
					onSelectThemeChanged (CheckCurrentSelectTheme ());
				}
				break;
			}
			default:
			{
				Debug.Log ("why did you choose [Unknow] cycling type for DLC?");
				break;
			}
		}

	}

	/// <summary>
	/// Subscribers are notified before the 3D menu's current action is finished.
	/// </summary>
	public void FinishUnlockThemeCardEffect () {

		//Notify Buy done achievement
		if (onFinishUnlock != null)
		{
			onFinishUnlock ();
		}

		//Close Looping animation Of Might wheel raised when the pay message came
		GallaNix.MainMenu3DEmbeddedContext			context	= (GallaNix.MainMenu3DEmbeddedContext)(UIFramework.UIManager.Instance.GetViewContextByViewName (UIFramework.eUIViewName.MainMenu3DEmbeddedView));
		if (context != null)
		{
			context.MobileFinishCurrentAction ();
		}

	}

	public void UpdateBtnTips (bool _isLock) {

		string nextTip										= string.Empty;
		if (_isLock)
		{
			if (IsCurrentSelectThemeFree ())
			{
				nextTip										= "Next:UI_TEASER_POPUP_TIP_BUY";
			}
			else
			{
				nextTip										= "Next:UI_TEASER_POPUP_TIP_BUY";
			}
		}
		else
		{
			nextTip											= string.Empty;
		}

		//if changed
		if (nextTip != m_currentDLCPageBtnContent || nextTip.Equals (string.Empty))
		{
			m_currentDLCPageBtnContent						= nextTip;
			
			//Updat Tips on UI
			MainMenu3DEmbeddedContext context				= (MainMenu3DEmbeddedContext)UIFramework.UIManager.Instance.GetViewContextByViewName(UIFramework.eUIViewName.MainMenu3DEmbeddedView);
			if(context != null)
			{
				context.GenerateCommonBtns (m_currentDLCPageBtnContent, false);
			}
		}

	}

	/// <summary>
	/// Raising onDestroy here lets subscribers unsubscribe before the menu switches, so the later
	/// raise in OnDestroy no longer reaches them.
	/// </summary>
	public void NotifyBackMainMenu () {
		//Notrify Back to MainMenu.
		if (onBackMainMenu != null)
		{
			onBackMainMenu (ThemeItemCyclingType, m_scrollItemIndex2ScrollIndex, m_currentSelectedItemIndexForListType);
		}

		//For no any native DLC/EDLC type, should do clear up job here,
		if (onDestroy != null)
		{
			onDestroy ();
		}

		//Add self destroy action for Tap key which back to main menu.
		GallaNix.MainMenu3DEmbeddedContext mainmenu3DMenuContext					= (GallaNix.MainMenu3DEmbeddedContext)UIFramework.UIManager.Instance.GetViewContextByViewName(UIFramework.eUIViewName.MainMenu3DEmbeddedView);
		GallaNix.MenuManager.OnShowMenuComplete									= mainmenu3DMenuContext.MainMenuFinishShownCallback;

		//Back to native menu
		StartCoroutine (GallaNix.MenuManager.Instance.onBack (GallaNix.MenuManager.Instance.currentMenu));
	}
	
	/// <summary>
	/// The purchase is requested by sending the same A-button controller event the Next button
	/// sends.
	/// </summary>
	private void TrytoPurchaseThemeCard () {
		//need Summon Item [Should wait while collect done]
		GallaNix.PL_MessageBase				msg				= new GallaNix.PL_MessageBase(GamepadInput.GamePad.Button.A, GamepadInput.GamePad.Trigger.None, GamepadInput.GamePad.Axis.None, 0, 0);
		Valdemex.Util.SimpleSingleton<GallaNix.NetworksManager>.Instance.SendData((int)GallaNix.PL_eMessageType.Network_MobilePinControllerEvent, msg);
	}

	#endregion

	#region Setter And Getter

	/// <summary>
	/// Matches by the enum's name string. Returns Theme_Enum.None when the ScrollViewController
	/// name fits no active theme.
	/// </summary>
	private Theme_Enum CheckCurrentSelectTheme () {
		Theme_Enum					selectTheme								= Theme_Enum.None;
		string						themeName								= transform.Find ("ScrollView").GetComponent<ScrollViewController> ().GetCurrentSelectTheme (ThemeItemCyclingType, m_scrollItemIndex2ScrollIndex, m_currentSelectedItemIndexForListType);
		for (int i = 0; i < ActiveTheme.Length; i++)
		{
			if (ActiveTheme[i].ThemeName.ToString () == themeName)
			{
				selectTheme						= ActiveTheme[i].ThemeName;
				break;
			}
		}
		
		return selectTheme;
	}

	private int GetIndexOfTheme (Theme_Enum _theme) {
		int				indexOfTheme		= 0;
		for (int i = 0; i < ActiveTheme.Length; i++)
		{
			if (ActiveTheme[i].ThemeName == _theme)
			{
				indexOfTheme				= i;
				break;
			}
		}
		
		return indexOfTheme;
	}

	private bool IsCurrentSelectThemeFree () {
		Theme_Enum					selectTheme								= CheckCurrentSelectTheme ();
		bool						isFind									= false;
		foreach (Theme_Enum theme in FreeThemes)
		{
			if (selectTheme == theme)
			{
				isFind							= true;
				break;
			}
		}

		return isFind;
	}

	#endregion

	#region Listen Specific DLC input key event and send MovieBase message to native code

	/// <summary>
	/// Returns the sent message's CurrentSyn for Back and Next clicks. Anything else sends nothing
	/// and returns -1.
	/// </summary>
	public double DLCInputListener (UIFramework.eTouchOperation _event, MainMenu3DEmbeddedContext.eMainMenuButtonType _btnType) {
		double			syn 							= -1;
		switch (_event)
		{
			case UIFramework.eTouchOperation.Click:
			{
				switch (_btnType)
				{
					case MainMenu3DEmbeddedContext.eMainMenuButtonType.Back:
					{
						GallaNix.PL_MessageBase				message		= new GallaNix.PL_MessageBase(GamepadInput.GamePad.Button.B, GamepadInput.GamePad.Trigger.None, GamepadInput.GamePad.Axis.None, 0, 0);
						syn											= message.CurrentSyn;
						Valdemex.Util.SimpleSingleton<GallaNix.NetworksManager>.Instance.SendData((int)GallaNix.PL_eMessageType.Network_MobilePinControllerEvent, message);
						// B is sent to the remote side before leaving locally.
						NotifyBackMainMenu ();
						break;
					}
					case MainMenu3DEmbeddedContext.eMainMenuButtonType.Next:
					{
						GallaNix.PL_MessageBase				message		= new GallaNix.PL_MessageBase(GamepadInput.GamePad.Button.A, GamepadInput.GamePad.Trigger.None, GamepadInput.GamePad.Axis.None, 0, 0);
						syn											= message.CurrentSyn;
						Valdemex.Util.SimpleSingleton<GallaNix.NetworksManager>.Instance.SendData((int)GallaNix.PL_eMessageType.Network_MobilePinControllerEvent, message);
						break;
					}
					default:
					{
						break;
					}
				}
				break;
			}
			default:
			{
				break;
			}
		}

		return syn;
	}

	#endregion

}
