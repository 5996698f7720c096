/*
 * Keeps the DLC menu's full-screen background in step with the selected theme, reacting to events
 * raised by DLCManager. Awake subscribes the handlers. The init event builds index-to-sprite and
 * index-to-audio-event maps from ActiveTheme and shows the first background at once. Move events
 * either start a cross-fade immediately (Roller) or record the target so Update can start it after
 * a cool-down (Listing). Two sprite objects take turns as front and back, and the fade coroutine
 * swaps the references when it ends.
 */
using UnityEngine;
using System.Collections;

public class BackGroundController : MonoBehaviour {

	//Cool Down Control
	private const double	m_updateBGCoolDownTime	= 0.3f;
	/// <summary>
	/// A value of -1 means the timer is stopped; 0 or more counts seconds since the last Listing
	/// move.
	/// </summary>
	private double			m_currentTime			= 0;

	//Active Index For Scroll Listing
	private int m_currentSelItemIndexForListing;
	/// <summary>
	/// Previous selection and direction of the last Listing move, kept so ChangeBGM gets them when
	/// the cool-down fires.
	/// </summary>
	private int m_PreSelItemIndexForListing;
	private bool m_isDownForListing;
	/// <summary>
	/// Index on the front object after the last completed Listing fade. It is set only when the
	/// coroutine ends, not when the fade starts.
	/// </summary>
	private int m_currentShowBGIndexForListing;

	//Scroll Item Index 2 Index in List
	private System.Collections.Generic.Dictionary<int, string> m_scrollItemIndex2SpritName;
	/// <summary>
	/// Event names are built by wrapping the theme name in fixed prefixes and suffixes.
	/// </summary>
	private System.Collections.Generic.Dictionary<int, string> m_scrollItemIndex2AudioPlayEvent;
	private System.Collections.Generic.Dictionary<int, string> m_scrollItemIndex2AudioStopEvent;

	//Front and Back GameObject
	private GameObject m_frontBG;
	/// <summary>
	/// The sprite being faded in goes here. After each fade the two references trade places, so
	/// m_frontBG names the one drawn on top.
	/// </summary>
	private GameObject m_backBG;

	//Running fade effect
	private Coroutine m_fadeCoroutine;

	#region Life Cycle

	/// <summary>
	/// Needs DLCManager.Instance to be non-null here. DLCManager sets it in its own Awake.
	/// </summary>
	void Awake () {
		//reset cool down time
		m_currentTime							= -1f;

		//reset active dirction index
		m_currentSelItemIndexForListing			= 0;
		m_PreSelItemIndexForListing				= m_currentSelItemIndexForListing;
		m_currentShowBGIndexForListing			= m_currentSelItemIndexForListing;
		m_isDownForListing						= false;

		//Registe Events
		RegistEvents ();

	}
	
	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Event unsubscription is not done here. UnRegistEvents runs when DLCManager raises onDestroy.
	/// </summary>
	void OnDestroy () {
		if (m_scrollItemIndex2SpritName != null)
		{
			m_scrollItemIndex2SpritName.Clear ();
			m_scrollItemIndex2SpritName				= null;
		}
		if (m_scrollItemIndex2AudioPlayEvent != null)
		{
			m_scrollItemIndex2AudioPlayEvent.Clear ();
			m_scrollItemIndex2AudioPlayEvent		= null;
		}
		if (m_scrollItemIndex2AudioStopEvent != null)
		{
			m_scrollItemIndex2AudioStopEvent.Clear ();
			m_scrollItemIndex2AudioStopEvent		= null;
		}
	}

	// Update is called once per frame
	void Update () {

		// Update has no other work than advancing the Listing cool-down.
		CheckIsCoolTimeOutForListing ();

	}

	#endregion

	#region All kinds of registed events handler.

	private void RegistEvents () {
		DLCManager.Instance.onInit				+= InitBackGroundItem;
		DLCManager.Instance.onMoveUp			+= OnMoveUp;
		DLCManager.Instance.onMoveDown			+= OnMoveDown;
		DLCManager.Instance.onBackMainMenu		+= StopCurrentBGM;
		// The onDestroy handler also removes itself, so all five subscriptions go together.
		DLCManager.Instance.onDestroy			+= UnRegistEvents;
	}
	
	private void UnRegistEvents () {
		DLCManager.Instance.onInit				-= InitBackGroundItem;
		DLCManager.Instance.onMoveUp			-= OnMoveUp;
		DLCManager.Instance.onMoveDown			-= OnMoveDown;
		DLCManager.Instance.onBackMainMenu		-= StopCurrentBGM;
		DLCManager.Instance.onDestroy			-= UnRegistEvents;
	}

	/// <summary>
	/// Runs after DLCManager has filtered ActiveTheme, so map keys 0..n-1 match the filtered array.
	/// Both child objects must exist under this object, or the .gameObject access throws
	/// NullReferenceException.
	/// </summary>
	private void InitBackGroundItem (DLCManager.ScrollType _type, System.Collections.Generic.Dictionary<int, int> _scrollItemIndex2ScrollIndex, int _currentIndex) {

		//Generate Item id 2 Sprit Name and Audio Name in Order
		m_scrollItemIndex2SpritName				= new System.Collections.Generic.Dictionary<int, string> ();
		m_scrollItemIndex2AudioPlayEvent		= new System.Collections.Generic.Dictionary<int, string> ();
		m_scrollItemIndex2AudioStopEvent		= new System.Collections.Generic.Dictionary<int, string> ();
		int count								= DLCManager.Instance.ActiveTheme.Length;
		for (int i = 0; i < count; i++)
		{
			m_scrollItemIndex2SpritName.Add (i, DLCManager.Instance.ActiveTheme[i].ThemeName.ToString ());
		}
		for (int i = 0; i < count; i++)
		{
			string audioName								= "Play_Mus_Theme_" + DLCManager.Instance.ActiveTheme[i].ThemeName.ToString() + "_Game_LP_Effect";
			m_scrollItemIndex2AudioPlayEvent.Add (i, audioName);
		}
		for (int i = 0; i < count; i++)
		{
			string audioName								= "Stop_Mus_Theme_" + DLCManager.Instance.ActiveTheme[i].ThemeName.ToString() + "_Game_LP_Effect";
			m_scrollItemIndex2AudioStopEvent.Add (i, audioName);
		}

		//Record front and back gameobject
		m_frontBG								= gameObject.transform.Find ("BackGroundItem1").gameObject;
		m_backBG								= gameObject.transform.Find ("BackGroundItem2").gameObject;

		//Adaptor for wide screen
		if (GallaNix.Util.ScreenAdaptorWidthScale > 1.0f)
		{
			// Only x and y are scaled, and z is kept. For example, a scale of 1.2 turns (1,1,1)
			// into (1.2,1.2,1).
			m_frontBG.transform.localScale 			= new Vector3 (m_frontBG.transform.localScale.x * GallaNix.Util.ScreenAdaptorWidthScale, m_frontBG.transform.localScale.y * GallaNix.Util.ScreenAdaptorWidthScale, m_frontBG.transform.localScale.z);
			m_backBG.transform.localScale 			= new Vector3 (m_backBG.transform.localScale.x * GallaNix.Util.ScreenAdaptorWidthScale, m_backBG.transform.localScale.y * GallaNix.Util.ScreenAdaptorWidthScale, m_backBG.transform.localScale.z);
		}

		//Change Sprite when first init DLC menu
		ChangeBackGroundSprite (_type, _scrollItemIndex2ScrollIndex, _currentIndex, true);

	}

	private void OnMoveUp (DLCManager.ScrollType _type, System.Collections.Generic.Dictionary<int, int> _scrollItemIndex2ScrollIndex, int _currentIndex, int _preSelectItemIndex) {
		switch (_type)
		{
			// Roller reacts on every step. Listing only records the target and leaves the change
			// to CheckIsCoolTimeOutForListing.
			case DLCManager.ScrollType.Roller:
			{
				//Change BackGround For Roller
				ChangeBackGroundSprite (_type, _scrollItemIndex2ScrollIndex, _currentIndex, false);

				//Check BGM change for Roller
				ChangeBGM (false, _type, _scrollItemIndex2ScrollIndex, _currentIndex, _preSelectItemIndex);
				break;
			}
			case DLCManager.ScrollType.Listing:
			{
				//Start Count when listing
				m_currentTime 					= 0;

				//Mark current list idex and up status for BG change for Listing
				m_currentSelItemIndexForListing		= _currentIndex;
				// Listing values are stored rather than acted on, so a burst of moves keeps only
				// the last target.
				m_PreSelItemIndexForListing			= _preSelectItemIndex;
				m_isDownForListing					= false;
				break;
			}
			default:
			{
				Debug.Log ("why did you choose [Unknow] cycling type for DLC?");
				break;
			}
		}
	}

	private void OnMoveDown (DLCManager.ScrollType _type, System.Collections.Generic.Dictionary<int, int> _scrollItemIndex2ScrollIndex, int _currentIndex, int _preSelectItemIndex) {
		switch (_type)
		{
			case DLCManager.ScrollType.Roller:
			{
				//Change BackGround For Roller
				ChangeBackGroundSprite (_type, _scrollItemIndex2ScrollIndex, _currentIndex, false);
				
				//Check BGM change for Roller
				ChangeBGM (true, _type, _scrollItemIndex2ScrollIndex, _currentIndex, _preSelectItemIndex);
				break;
			}
			case DLCManager.ScrollType.Listing:
			{
				//Start Count when listing
				m_currentTime 					= 0;

				//Mark current list idex and down status for BG change for Listing
				m_currentSelItemIndexForListing		= _currentIndex;
				m_PreSelItemIndexForListing			= _preSelectItemIndex;
				m_isDownForListing					= true;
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

	#region Change Back Ground Sprite for BG and BGM.

	/// <summary>
	/// On init the sprite is set straight on the front object and the back is blanked, with no
	/// fade. Otherwise any running fade is stopped first, so two coroutines never both swap the
	/// front and back references.
	/// </summary>
	private void ChangeBackGroundSprite (DLCManager.ScrollType _type, System.Collections.Generic.Dictionary<int, int> _scrollItemIndex2ScrollIndex, int _currentIndex, bool _isInit) {
		int currentSelIndex											= CheckCurrentSelItemIndex (_type, _scrollItemIndex2ScrollIndex, _currentIndex);
		if (_isInit)
		{
			m_frontBG.transform.GetComponent<UISprite> ().spriteName 	= m_scrollItemIndex2SpritName[currentSelIndex];
			m_backBG.transform.GetComponent<UISprite> ().spriteName 	= string.Empty;
		}
		else
		{
			if (m_fadeCoroutine != null)
			{
				StopCoroutine (m_fadeCoroutine);
			}
			m_fadeCoroutine = StartCoroutine (ChangeBGFadeOutEffect (_type, currentSelIndex));
		}
	}

	/// <summary>
	/// The new sprite goes on the hidden back object and the front fades out to reveal it. After
	/// 0.3s the back is raised to depth 1, and the old front's alpha is reversed while it sits
	/// beneath. Then the references swap, ready for the next change.
	/// </summary>
	private IEnumerator ChangeBGFadeOutEffect (DLCManager.ScrollType _type, int _currentSelIndex) {
		//Chang sprite
		m_backBG.transform.GetComponent<UISprite> ().spriteName 	= m_scrollItemIndex2SpritName[_currentSelIndex];

		//Play animation
		m_frontBG.transform.GetComponent<TweenAlpha> ().PlayForward ();

		//Wait Some time
		yield return new WaitForSeconds (0.3f);

		//Change Front back depth of Sprite
		m_backBG.transform.GetComponent<UISprite> ().depth 			= 1;
		m_frontBG.transform.GetComponent<UISprite> ().depth 		= 0;

		//Back to normal Alpha
		m_frontBG.transform.GetComponent<TweenAlpha> ().PlayReverse ();

		//Exchange front and back gameobject
		GameObject tmpObj											= m_frontBG;
		m_frontBG													= m_backBG;
		m_backBG													= tmpObj;

		//Mark current show Front bg for listing change BG cool down
		if (_type == DLCManager.ScrollType.Listing)
		{
			// Only Listing records what is shown. The cool-down check compares this value with the
			// pending selection.
			m_currentShowBGIndexForListing							= _currentSelIndex;
		}
	}

	/// <summary>
	/// Roller and Listing each get their own BGM routine. Only Roller needs the position
	/// dictionary, which is why Listing calls from Update pass null.
	/// </summary>
	private void ChangeBGM (bool isUp, DLCManager.ScrollType _type, System.Collections.Generic.Dictionary<int, int> _scrollItemIndex2ScrollIndex, int _currentIndex, int _preSelectItemIndex) {
		switch (_type)
		{
			case DLCManager.ScrollType.Roller:
			{
				ChangeBGMForRoller (isUp, _scrollItemIndex2ScrollIndex);
				break;
			}
			case DLCManager.ScrollType.Listing:
			{
				ChangeBGMForListing (_currentIndex, _preSelectItemIndex);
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
	/// Position 0 marks the centred item, and the next item is the one at +1 when moving up or -1
	/// when moving down. For example, with positions {0:0, 1:1, 2:-1} and isUp, cur is 0 and next
	/// is 1. Keys must run from 0 to Count-1, or the indexer throws KeyNotFoundException.
	/// </summary>
	private void ChangeBGMForRoller (bool isUp, System.Collections.Generic.Dictionary<int, int> _scrollItemIndex2ScrollIndex) {
		int curProfile						= 0;
		int nextProfile						= 0;
		for (int i = 0; i < _scrollItemIndex2ScrollIndex.Count; i++)
		{
			if (_scrollItemIndex2ScrollIndex[i] == 0)
			{
				curProfile					= i;
			}
			if (isUp && _scrollItemIndex2ScrollIndex[i] == 1)
			{
				nextProfile					= i;
			}
			else if (!isUp && _scrollItemIndex2ScrollIndex[i] == -1)
			{
				nextProfile					= i;
			}
		}
	}

	private void ChangeBGMForListing (int _currentIndex, int _PreSelIndex) {
		int count							= DLCManager.Instance.ActiveTheme.Length;
	}

	/// <summary>
	/// Stopping the timer here keeps a pending Listing change from firing after leaving the menu.
	/// </summary>
	private void StopCurrentBGM (DLCManager.ScrollType _type, System.Collections.Generic.Dictionary<int, int> _scrollItemIndex2ScrollIndex, int _currentIndex) {
		//reset cool down time
		m_currentTime							= -1f;
	}

	#endregion

	#region Check and Calculator

	/// <summary>
	/// For Roller this returns the key whose position is 0, the centred item; for Listing it
	/// returns the given index. It returns -1 for Unknow or when no item is at 0, and that -1 would
	/// make the sprite-map lookup throw KeyNotFoundException.
	/// </summary>
	private int CheckCurrentSelItemIndex (DLCManager.ScrollType _type, System.Collections.Generic.Dictionary<int, int> _scrollItemIndex2ScrollIndex, int _currentIndex) {
		int currentSelIndex				= -1;
		switch (_type)
		{
			case DLCManager.ScrollType.Roller:
			{
				for (int i = 0; i < _scrollItemIndex2ScrollIndex.Count; i++)
				{
					if (_scrollItemIndex2ScrollIndex[i] == 0)
					{
						currentSelIndex	= i;
						break;
					}
				}
				break;
			}
			case DLCManager.ScrollType.Listing:
			{
				currentSelIndex			= _currentIndex;
				break;
			}
			default:
			{
				Debug.Log ("why did you choose [Unknow] cycling type for DLC?");
				break;
			}
		}

		return currentSelIndex;
	}

	#endregion

	#region Cool Down Control Function

	private void CheckIsCoolTimeOutForListing () {
		//Moniter changing BG time by listing
		if (m_currentTime >= 0 && DLCManager.Instance.ThemeItemCyclingType == DLCManager.ScrollType.Listing)
		{
			m_currentTime						+= Time.deltaTime;
			// The change fires once when 0.3s have passed and the selection differs from what is
			// shown. If the user scrolls back to the shown item, the timer keeps running without a
			// change until the next move resets it.
			if (m_currentTime >= m_updateBGCoolDownTime && m_currentShowBGIndexForListing != m_currentSelItemIndexForListing)
			{
				//Stop
				m_currentTime					= -1f;

				//Change BG
				ChangeBackGroundSprite (DLCManager.ScrollType.Listing, null, m_currentSelItemIndexForListing, false);

				//Check BGM change for Listing
				ChangeBGM (m_isDownForListing, DLCManager.ScrollType.Listing, null, m_currentSelItemIndexForListing, m_PreSelItemIndexForListing);
			}
		}
	}

	#endregion
}
