/*
 * Runs the help-and-options overlay. Start opens one submenu chosen from the current menu ID, and
 * registerDelegates binds every arrow switcher and progress bar to HOAdaptor getters, setters and
 * default checks. Each player change goes through UpdateControlButtons, which shows the back
 * button and shows or removes the default button. HOInputListener mirrors each button press over
 * the network before handling it; the OnShow*Back methods open a rule book over a game with a
 * close callback and escape listener. Closing tweens the panel out, runs that callback once and
 * destroys the object. The submenu-entry, tween and button methods share state through
 * currentSubmenu and activeSubMenuObj.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UIFramework;
using GallaNix;
using Valdemex.Util;
using GallaNix.Localization;
using UNOSave;

public class HOMenuManager : MonoBehaviour
{

	/// <summary>
	/// Names the open submenu. UpdateControlButtons acts only for SETTINGS, CHAT and CONTROLLER.
	/// The open and close tweens skip HOUSERULES entirely and keep the position fixed for CREDITS.
	/// </summary>
	public enum OptionMenuType
	{
		NONE,

		CONTROLLER,
		SETTINGS,
		CHAT,
		TUTORIALS,
		HOUSERULES,
		CREDITS,
		SCREEN_ADJUST,
        CLASSICRULE,
        SPECIALRULE
    }

	/// <summary>
	/// Inspector references. CheckIsClickHelpOption uses them to recognise taps on settings
	/// controls, and ResetHelpOption uses them to refresh values. ResetHelpOption reads a
	/// GeneralArrowSwitcher from each *ArrowRoot and a progressBarManager from each progress bar
	/// object, so those objects must carry them.
	/// </summary>
	public GameObject LanguageArrowRoot;
	public GameObject LanguageLeftArrow;
	public GameObject LanguageRightArrow;
	public progressBarManager MusicProgressBar;
	public progressBarManager SoundProgressBar;

	public GameObject VoiceArrowRoot;
	public GameObject VoiceLeftArrow;
	public GameObject VoiceRightArrow;

	public GameObject CardHintArrowRoot;
	public GameObject CardHintLeftArrow;
	public GameObject CardHintRightArrow;

	public GameObject CameraChatArrowRoot;
	public GameObject CameraChatLeftArrow;
	public GameObject CameraChatRightArrow;

	public GameObject VoiceChatArrowRoot;
	public GameObject VoiceChatLeftArrow;
	public GameObject VoiceChatRightArrow;

	/// <summary>
	/// CheckIsClickHelpOption asks these three page controllers about their arrows before it checks
	/// the settings controls.
	/// </summary>
	public TutorialSpecialRuleController SpecialRuleController;
	public TutorialHouseRuleController HouseRuleController;
	public TutorialClassicRuleController ClassicRuleController;

	/// <summary>
	/// Awake sets this to the most recently woken instance and OnDestroy clears it, so Instance is
	/// null once the overlay has closed.
	/// </summary>
	private static HOMenuManager _instance;
	public static HOMenuManager Instance
	{
		get
		{
			return _instance;
		}
	}

	// Use this for initialization
	void Awake()
	{
		_instance = this;

		// On devices that need a safety region, every direct child is raised 0.4 in local y; a
		// child at y = 1.0 ends at 1.4, and deeper descendants move with their parents.
		if (Util.NeedSafetyRegion)
		{
			foreach (Transform child in transform)
			{
				child.localPosition = new Vector3(child.localPosition.x,
				child.localPosition.y + 0.4f,
				child.localPosition.z);
			}
		}
	}

	/// <summary>
	/// Starts as NONE, the enum's zero value, until one of the enter methods sets it.
	/// </summary>
	private OptionMenuType currentSubmenu;
	
	void Start()
	{
		// The card deck stays hidden while the overlay exists; OnDestroy always turns it back on.
		MenuManagerUtil.toggleCardDeck(false);

		registerDelegates();

        if (isInPauseMenu())
        {
            // Moves the whole hierarchy onto the PauseMenu layer when the overlay was opened from
            // the pause menu.
            Misc.SetLayerRecursively(gameObject, LayerMask.NameToLayer("PauseMenu"));
        }

        // The automatic submenu dispatch runs only outside a running game or from the pause menu.
        // It is skipped when an OnShow*Back call has already set isInGameRulebookShow before Start
        // ran, because those methods call the matching enter method themselves.
        if (GallaNix.GameManager.GetInstance() == null || isInPauseMenu())
		{
			if (!isInGameRulebookShow)
			{
				// An unmatched MenuID opens nothing and leaves currentSubmenu at NONE, so the
				// UpdateControlButtons call below returns without touching the buttons.
				switch (MenuManager.Instance.currentMenu.MenuID)
				{
					case "helpoption_controller":
						OnEnterController();
						break;
					case "helpoption_display":
						onEnterSettings();
						break;
					case "helpoption_audio":
						OnEnterChat();
						break;
					case "helpoption_credits":
						OnEnterCredits();
						break;
					case "helpoption_tutorial_playtutorial":
						OnEnterClassicGuide();
						break;
					case "helpoption_tutorial_houserules":
						OnEnterHouseRule();
						break;
					case "helpoption_tutorial_rulebook":
						onEnterClassicRule();
						break;
					case "helpoption_tutorial_specialrules":
						onEnterSpecialRule();
						break;
					default:
						break;
				}
				
			}
		}

		// Runs after the dispatch, so the buttons are worked out for the submenu that was just
		// opened.
		UpdateControlButtons();
	}
	
	/// <summary>
	/// Binds each control by its hierarchy path to HOAdaptor callbacks: read, write,
	/// reset-to-default and is-default. It also sets OnSettingsModified as the player-change hook,
	/// so any edit re-evaluates the default button.
	/// </summary>
	private void registerDelegates()
	{
		Transform GASTransform = transform.Find("SettingContainer/Settings/Language/GeneralArrowSwitcher");
		GeneralArrowSwitcher GAS;
		// A path missing from the prefab skips that control without error, which is expected in
		// layouts that lack a row.
		if( GASTransform != null)
		{
			GAS = GASTransform.GetComponent<GeneralArrowSwitcher>();
			GAS.Evt_GetValueFromServer = SimpleSingleton<HOAdaptor>.Instance.getAudio_Language;
			GAS.Evt_SetValueToServer = SimpleSingleton<HOAdaptor>.Instance.setAudio_Language;
			GAS.Evt_SetDefaultToServer = SimpleSingleton<HOAdaptor>.Instance.setAudio_LanguageDefault;
			GAS.Evt_IsDefault = SimpleSingleton<HOAdaptor>.Instance.isAudio_LanguageDefault;

			// The language switcher's entries come from the adaptor, while the other switchers
			// below get fixed index-to-key lists.
			GAS.SetMappingList( SimpleSingleton<HOAdaptor>.Instance.GetAllLanguagesLocalizationKey() );

			GAS.Evt_OnValueChangedByPlayer = OnSettingsModified;
		}
		
		Transform ProgressTransform = transform.Find("SettingContainer/Settings/Music/ProgressBar");
		progressBarManager PBM;
		if( ProgressTransform != null)
		{
			PBM = ProgressTransform.GetComponent<progressBarManager>();
			PBM.Evt_GetValueFromServer = SimpleSingleton<HOAdaptor>.Instance.getAudio_Music;
			PBM.Evt_SetValueToServer = SimpleSingleton<HOAdaptor>.Instance.setAudio_Music;
			PBM.Evt_SetDefaultToServer = SimpleSingleton<HOAdaptor>.Instance.setAudio_MusicDefault;
			PBM.Evt_IsDefault = SimpleSingleton<HOAdaptor>.Instance.isAudio_MusicDefault;

			PBM.Evt_OnValueChangedByPlayer = OnSettingsModified;
		}

		ProgressTransform = transform.Find("SettingContainer/Settings/Sound/ProgressBar");
		if( ProgressTransform != null)
		{
			PBM = ProgressTransform.GetComponent<progressBarManager>();
			PBM.Evt_GetValueFromServer = SimpleSingleton<HOAdaptor>.Instance.getAudio_Sound;
			PBM.Evt_SetValueToServer = SimpleSingleton<HOAdaptor>.Instance.setAudio_Sound;
			PBM.Evt_SetDefaultToServer = SimpleSingleton<HOAdaptor>.Instance.setAudio_SoundDefault;
			PBM.Evt_IsDefault = SimpleSingleton<HOAdaptor>.Instance.isAudio_SoundDefault;

			PBM.Evt_OnValueChangedByPlayer = OnSettingsModified;
		}

		GASTransform = transform.Find("SettingContainer/Settings/Voice/GeneralArrowSwitcher");
		if( GASTransform != null)
		{
			GAS = GASTransform.GetComponent<GeneralArrowSwitcher>();
			GAS.Evt_GetValueFromServer = SimpleSingleton<HOAdaptor>.Instance.getAudio_Voice;
			GAS.Evt_SetValueToServer = SimpleSingleton<HOAdaptor>.Instance.setAudio_Voice;
			GAS.Evt_SetDefaultToServer = SimpleSingleton<HOAdaptor>.Instance.setAudio_VoiceDefault;
			GAS.Evt_IsDefault = SimpleSingleton<HOAdaptor>.Instance.isAudio_VoiceDefault;

			// Maps stored value 0 to the CHOICEA key and 1 to the CHOICEB key; the switcher shows
			// the key for the value it reads.
			SortedList<int, string> voiceKeyList = new SortedList<int, string>();
			// FAO: UI_HELPOPTIONS_03_OPTIONE_CHOICEA | UI_HELPOPTIONS_03_OPTIONE_CHOICEB
			SortedList<int, string> mapping = voiceKeyList;
			mapping.Add( 0, "UI_HELPOPTIONS_03_OPTIONE_CHOICEA");
			mapping.Add( 1, "UI_HELPOPTIONS_03_OPTIONE_CHOICEB");
			GAS.SetMappingList( voiceKeyList );

			GAS.Evt_OnValueChangedByPlayer = OnSettingsModified;
		}
		
		GASTransform = transform.Find("SettingContainer/Settings/CardHint/GeneralArrowSwitcher");
		if( GASTransform != null)
		{
			GAS = GASTransform.GetComponent<GeneralArrowSwitcher>();
			GAS.Evt_GetValueFromServer = SimpleSingleton<HOAdaptor>.Instance.getCard_Hint;
			GAS.Evt_SetValueToServer = SimpleSingleton<HOAdaptor>.Instance.setCard_Hint;
			GAS.Evt_SetDefaultToServer = SimpleSingleton<HOAdaptor>.Instance.setCard_HintDefault;
			GAS.Evt_IsDefault = SimpleSingleton<HOAdaptor>.Instance.isCard_HintDefault;
			
			SortedList<int, string> hintKeyList = new SortedList<int, string>();
			// FAO: UI_OPTION_OFF | UI_OPTION_ON
			SortedList<int, string> mapping2 = hintKeyList;
			mapping2.Add( 0, "UI_OPTION_OFF");
			mapping2.Add( 1, "UI_OPTION_ON");
			GAS.SetMappingList(hintKeyList);
			
			GAS.Evt_OnValueChangedByPlayer = OnSettingsModified;
		}
		
		GASTransform = transform.Find("ChatContainer/Chat/VF/GeneralArrowSwitcher");
		if( GASTransform != null)
		{
			GAS = GASTransform.GetComponent<GeneralArrowSwitcher>();
			GAS.Evt_GetValueFromServer = SimpleSingleton<HOAdaptor>.Instance.getVideo_EnableCamera;
			GAS.Evt_SetValueToServer = SimpleSingleton<HOAdaptor>.Instance.setVideo_EnableCamera;
			GAS.Evt_SetDefaultToServer = SimpleSingleton<HOAdaptor>.Instance.setVideo_EnableCameraDefault;
			GAS.Evt_IsDefault = SimpleSingleton<HOAdaptor>.Instance.isVideo_EnableCameraDefault;
			// Only the camera and microphone switchers get an Evt_IsEnable check;
			// assignStartedWith reads it to dim and skip rows whose feature is off.
			GAS.Evt_IsEnable = SimpleSingleton<HOAdaptor>.Instance.getEnableVideoChat;

			SortedList<int, string> cameraKeyList = new SortedList<int, string>();
			// FAO: UI_HELPOPTIONS_03_OPTIONF_CHOICEA | UI_HELPOPTIONS_03_OPTIONF_CHOICEB
			SortedList<int, string> mapping3 = cameraKeyList;
			// Here index 0 shows the CHOICEB key and index 1 the CHOICEA key, the reverse of the
			// order in the comment above; the microphone list below uses the same order plus a
			// third value at index 2.
			mapping3.Add( 0, "UI_HELPOPTIONS_03_OPTIONF_CHOICEB");
			mapping3.Add( 1, "UI_HELPOPTIONS_03_OPTIONF_CHOICEA");
            GAS.SetMappingList( cameraKeyList );

			GAS.Evt_OnValueChangedByPlayer = OnSettingsModified;
		}
		
		GASTransform = transform.Find("ChatContainer/Chat/Microphone/GeneralArrowSwitcher");
		if( GASTransform != null)
		{
			GAS = GASTransform.GetComponent<GeneralArrowSwitcher>();
			GAS.Evt_GetValueFromServer = SimpleSingleton<HOAdaptor>.Instance.getAudio_VoiceChatEnable;
			GAS.Evt_SetValueToServer = SimpleSingleton<HOAdaptor>.Instance.setAudio_VoiceChatEnable;
			GAS.Evt_SetDefaultToServer = SimpleSingleton<HOAdaptor>.Instance.setAudio_VoiceChatEnableDefault;
			GAS.Evt_IsDefault = SimpleSingleton<HOAdaptor>.Instance.isAudio_VoiceChatEnableDefault;
			GAS.Evt_IsEnable = SimpleSingleton<HOAdaptor>.Instance.getEnableVoiceChat;

			SortedList<int, string> audioKeyList = new SortedList<int, string>();
			// FAO: UI_HELPOPTIONS_03_OPTIONF_CHOICEB | UI_HELPOPTIONS_03_OPTIONF_CHOICEA | UI_HELPOPTIONS_03_OPTIONF_CHOICEC
			SortedList<int, string> mapping4 = audioKeyList;
			mapping4.Add( 0, "UI_HELPOPTIONS_03_OPTIONF_CHOICEB");
			mapping4.Add( 1, "UI_HELPOPTIONS_03_OPTIONF_CHOICEA");
			mapping4.Add( 2, "UI_HELPOPTIONS_03_OPTIONF_CHOICEC");
            GAS.SetMappingList( audioKeyList );

			GAS.Evt_OnValueChangedByPlayer = OnSettingsModified;
		}

		// Refreshes switcher texts on every language change; OnDestroy removes this handler.
		LocalizationManager.Instance.OnLocalizeLanguageChanged += RealTimeUpdateGASText;
	}

	private void OnSettingsModified()
	{
		UpdateControlButtons();
	}

	/// <summary>
	/// Returns false at the first switcher or progress bar that is not at its default, and true
	/// otherwise. A container with no such controls, such as the controller page, counts as
	/// all-default, so only the back button is shown there.
	/// </summary>
	private bool IsEverythingDefaultUnderTransform(Transform trans)
	{
		GeneralArrowSwitcher[] GASArray = trans.GetComponentsInChildren<GeneralArrowSwitcher>();
		foreach( GeneralArrowSwitcher GAS in GASArray)
		{
			if (GAS.Evt_IsDefault == null)
			{
				Debug.LogError("no Evt_IsDefault in " + GAS.transform.parent.name);
			}
			if (!GAS.Evt_IsDefault())
				return false;
		}

		// Progress bars are checked only after every switcher has passed.
		progressBarManager[] PBMArray = trans.GetComponentsInChildren<progressBarManager>();
		foreach( progressBarManager PBM in PBMArray)
		{
			if (!PBM.Evt_IsDefault())
				return false;
		}

		return true;
	}

	/// <summary>
	/// Checks if is click help option.
	/// </summary>
	/// <returns><c>true</c>, if is click help option was checked, <c>false</c> otherwise.</returns>
	/// <param name="_targetObj">Target object.</param>
	public bool CheckIsClickHelpOption(GameObject _targetObj)
	{
		#region subclass
		// Returns true when the tapped object is a page arrow of any rule book or one of the
		// settings and chat controls. The rule book controllers are asked first, and the first
		// match ends the search.
		if (HouseRuleController.CheckIsClickCurrentPageArrow (_targetObj))
		{
			return true;
		}
		
		if (ClassicRuleController.CheckIsClickCurrentPageArrow (_targetObj))
		{
			return true;
		}
		
		if (SpecialRuleController.CheckIsClickCurrentPageArrow (_targetObj))
		{
			return true;
		}
		#endregion

		// Progress bars are matched by their own GameObject, and arrow rows by their left and
		// right arrow objects only.
		if (_targetObj == LanguageLeftArrow
			|| _targetObj == LanguageRightArrow
			|| _targetObj == MusicProgressBar.transform.gameObject
			|| _targetObj == SoundProgressBar.transform.gameObject
			|| _targetObj == VoiceLeftArrow
			|| _targetObj == VoiceRightArrow
			|| _targetObj == CardHintLeftArrow
			|| _targetObj == CardHintRightArrow
			|| _targetObj == CameraChatLeftArrow
			|| _targetObj == CameraChatRightArrow
			|| _targetObj == VoiceChatLeftArrow
			|| _targetObj == VoiceChatRightArrow
		)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Quits the HO menus.
	/// </summary>
	public void quitHOMenus()
	{
		// Repeated back presses do nothing once quitting has started.
		if (isQuiting)return;
		GeneralArrowSwitcher[] GASArray = GetComponentsInChildren<GeneralArrowSwitcher>();
		foreach( GeneralArrowSwitcher GAS in GASArray)
		{
			// Switchers are disabled first so they ignore input during the delay before the menu
			// goes back.
			GAS.enabled = false;
		}

        isQuiting = true;

		// isQuiting is set before the coroutine starts, so a press arriving during the delay is
		// rejected by the guard above.
		StartCoroutine(delayQuitHOMenus());
    }

    private IEnumerator delayQuitHOMenus()
    {
		// Waits 0.2 seconds through Misc.WaitForRealSeconds before asking MenuManager to go back
		// from the current menu.
		yield return StartCoroutine(Misc.WaitForRealSeconds(0.2f));

		StartCoroutine(MenuManager.Instance.onBack(MenuManager.Instance.currentMenu));
    }

    private IEnumerator WaitForRealSeconds(float delay)
    {
        float start = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < start + delay)
        {
            yield return null;
        }
    }


    /// <summary>
    /// Recomputes the shared back and default buttons for the active container. Submenus other than
    /// SETTINGS, CHAT and CONTROLLER return at once and leave the buttons untouched.
    /// </summary>
    public void UpdateControlButtons()
    {
        Transform activeMenu = null;
        switch (currentSubmenu)
        {
            case OptionMenuType.SETTINGS:
                activeMenu = transform.Find("SettingContainer");
                break;
            case OptionMenuType.CHAT:
                activeMenu = transform.Find("ChatContainer");
                break;
            case OptionMenuType.CONTROLLER:
                activeMenu = transform.Find("ControllerContainer");
                break;
            default:
                return;
        }

        if (activeMenu != null)
        {
            // The buttons belong to the embedded main-menu view, which is looked up and cast on
            // every call.
            MainMenu3DEmbeddedContext context = (MainMenu3DEmbeddedContext)UIManager.Instance.GetViewContextByViewName(eUIViewName.MainMenu3DEmbeddedView);
            // show back btn
            context.ShowBackBtn();
            // The default button is removed when every control is at its default and generated
            // otherwise; it is labelled through the "DefaultSetting:UI_MAIN_MENU_DEFAULT" string,
            // and a press on it arrives in HOInputListener as DefaultSetting.
            if (IsEverythingDefaultUnderTransform(activeMenu))
            {
                // hide default btn
                context.DestroyCommonBtns();
            }
            else
            {
                // show default btn
                context.GenerateCommonBtns("DefaultSetting:UI_MAIN_MENU_DEFAULT", false);
            }
        }
    }

    /// <summary>
    /// Calls SetDefault on every switcher, then every progress bar, under the container, then
    /// recomputes the buttons so they match the reset values.
    /// </summary>
    private void ResetOptionsUnderTransform(Transform trans)
	{
		GeneralArrowSwitcher[] GASArray = trans.GetComponentsInChildren<GeneralArrowSwitcher>();
		foreach( GeneralArrowSwitcher GAS in GASArray)
		{
			GAS.SetDefault ();
		}
		
		progressBarManager[] PBMArray = trans.GetComponentsInChildren<progressBarManager>();
		foreach( progressBarManager PBM in PBMArray)
		{
			PBM.SetDefault();
		}
		UpdateControlButtons();
	}

	/// <summary>
	/// Runs after the delayed Destroy in OverridingOnValidateClose, or whenever the object goes
	/// away with its scene.
	/// </summary>
	void OnDestroy()
	{
		// always make sure card deck is toggled on
		MenuManagerUtil.toggleCardDeck(true);
		LocalizationManager.Instance.OnLocalizeLanguageChanged -= RealTimeUpdateGASText;
		// A rule book destroyed with its scene (back to the menu while it shows) drops its back key too.
		unregisterEscapeListener();
		// Clears the static reference so Instance does not point at a destroyed object.
		_instance = null;
	}

	/// <summary>
	/// Returns the sync number of the message sent for a clicked button. It returns -1 for any
	/// event other than a click and for button types it does not handle.
	/// </summary>
	public double HOInputListener(eTouchOperation _event, MainMenu3DEmbeddedContext.eMainMenuButtonType _btnType)
	{
		double currentSyn = -1;
		if (_event == eTouchOperation.Click)
		{
			switch (_btnType)
			{
				case MainMenu3DEmbeddedContext.eMainMenuButtonType.Back:
				{
					PL_MessageBase playLinkMsgBackBtn = new PL_MessageBase (GamepadInput.GamePad.Button.B, GamepadInput.GamePad.Trigger.None, GamepadInput.GamePad.Axis.None);
					currentSyn = playLinkMsgBackBtn.CurrentSyn;
					
					// Each button press is mirrored to the console as a gamepad button (B back, Y
					// default, A next) before it is handled locally.
					SimpleSingleton<NetworksManager>.Instance.SendData ((ushort)MessageId.SimulationControllerInput, playLinkMsgBackBtn);

					// Runs after the network send, so the console gets the B press before the
					// overlay starts closing.
					BackBtnHandler();
				} break;
				
				case MainMenu3DEmbeddedContext.eMainMenuButtonType.DefaultSetting:
				{
					PL_MessageBase playLinkMsgDeafaultBtn = new PL_MessageBase (GamepadInput.GamePad.Button.Y, GamepadInput.GamePad.Trigger.None, GamepadInput.GamePad.Axis.None);
					currentSyn = playLinkMsgDeafaultBtn.CurrentSyn;
					
					SimpleSingleton<NetworksManager>.Instance.SendData ((ushort)MessageId.SimulationControllerInput, playLinkMsgDeafaultBtn);

				    // The default button resets only the settings or chat container; in any other
				    // submenu it just sends the Y press.
				    switch (currentSubmenu)
				    {
				        case OptionMenuType.SETTINGS:
				            ResetOptionsUnderTransform(transform.Find("SettingContainer"));
				            break;
				        case OptionMenuType.CHAT:
				            ResetOptionsUnderTransform(transform.Find("ChatContainer"));
				            break;
				        default:
				            break;
				    }
				} break;

				// Next has no local effect here; it only forwards an A press.
				case MainMenu3DEmbeddedContext.eMainMenuButtonType.Next:
				{
					PL_MessageBase playLinkMsgNextBtn = new PL_MessageBase (GamepadInput.GamePad.Button.A, GamepadInput.GamePad.Trigger.None, GamepadInput.GamePad.Axis.None);
					currentSyn = playLinkMsgNextBtn.CurrentSyn;

					SimpleSingleton<NetworksManager>.Instance.SendData ((ushort)MessageId.SimulationControllerInput, playLinkMsgNextBtn);
				} break;

				default:
					break;
			}
		}
		return currentSyn;
	}

    /// <summary>
    /// Sets the main-menu completion callback, then tells the view that the help option is closing,
    /// then starts the guarded quit.
    /// </summary>
    public void BackBtnHandler()
    {
        MainMenu3DEmbeddedContext context = (MainMenu3DEmbeddedContext)UIManager.Instance.GetViewContextByViewName(eUIViewName.MainMenu3DEmbeddedView);
		// Assigned before the close starts so the main menu's finish callback is in place when
		// MenuManager shows it again.
		MenuManager.OnShowMenuComplete = context.MainMenuFinishShownCallback;
		context.FinishCloseHelpOption ();

        quitHOMenus();
    }

    /// <summary>
    /// Opens the controller page: header text, container, hover target on the Vibration row, the
    /// "x1" controller sprite and the nine description labels.
    /// </summary>
    public void OnEnterController()
	{
		if (MeneDescScriptionManager.Instance != null)
		{
			MeneDescScriptionManager.Instance.showMenuDesLv1("UI_HELPOPTIONS_01_HEADER", 0.5f);
		}

		activeSubMenuObj = transform.Find("ControllerContainer").gameObject;

	    UpdateControlButtons();

		activeSubMenuObj.SetActive(true);

		currentSubmenu = OptionMenuType.CONTROLLER;

		Transform tr = transform.Find("ControllerContainer/Controller/Vibration");
		if(tr != null)
		{
			UICamera.hoveredObject = tr.gameObject;
		}

		UISprite contorllerButton = transform.Find("ControllerContainer/Controller/Sprite").GetComponent<UISprite>();
		contorllerButton.spriteName = "x1";

		// Labels are filled each time the page opens, overwriting any text left from the prefab.
		ShowControllerDescText();
	}

	/// <summary>
	/// Opens the settings page and sets currentSubmenu before UpdateControlButtons, so the default
	/// button reflects the settings controls.
	/// </summary>
	public void onEnterSettings()
	{
		if (MeneDescScriptionManager.Instance != null)
		{
			MeneDescScriptionManager.Instance.showMenuDesLv1("UI_HELPOPTIONS_02_HEADER", 0.5f);
		}
		
		activeSubMenuObj = transform.Find("SettingContainer").gameObject;

		currentSubmenu = OptionMenuType.SETTINGS;

		UpdateControlButtons();

		activeSubMenuObj.SetActive(true);

		bool isInPause = isInPauseMenu ();
		// The pause menu has no Language row, so hover starts on Music there and on Language
		// otherwise.
		string firstObj = isInPause ? "Music" : "Language";

		Transform tr = transform.Find("SettingContainer/Settings/" + firstObj);
		if(tr != null)
		{
			UICamera.hoveredObject = tr.gameObject;
		}

	    // From the pause menu the Language and CardHint rows are removed. DestroyImmediate is
	    // needed because UIGrid.Reposition runs in the same frame, and a deferred Destroy would
	    // leave the rows in place while the grid lays out. ResetHelpOption skips these two rows in
	    // the pause menu for the same reason.
	    if (isInPause)
	    {
	        Transform settingTransform = activeSubMenuObj.transform.Find("Settings");
	        DestroyImmediate(settingTransform.Find("Language").gameObject);
	        DestroyImmediate(settingTransform.Find("CardHint").gameObject);

	        settingTransform.GetComponent<UIGrid>().Reposition();
	    }
	}

    bool isInPauseMenu()
    {
        return MenuManager.OpenFrom == MenuManager.EOpenFrom.PauseMenu;
    }

    public void OnEnterClassicGuide()
	{
	}

	/// <summary>
	/// Opens the house rules page and puts hover on its right page arrow.
	/// </summary>
	public void OnEnterHouseRule()
	{
		if (MeneDescScriptionManager.Instance != null)
		{
			MeneDescScriptionManager.Instance.showMenuDesLv1("UI_TUTORIAL_HOUSE_OPTION_HEADER", 0.5f);
		}

		// The shared TutorialContainer parent is activated first, because a child page stays
		// hidden while its parent is inactive.
		transform.Find("TutorialContainer").gameObject.SetActive(true);
		activeSubMenuObj = transform.Find("TutorialContainer/HouseRuleContainer").gameObject;
		
		activeSubMenuObj.SetActive(true);

		// Resets the overlay to its local origin for the rule book pages.
		transform.localPosition = new Vector3 (0, 0, 0);

		currentSubmenu = OptionMenuType.HOUSERULES;
		
		Transform tr = transform.Find("TutorialContainer/HouseRuleContainer/TutorialHouseRule/Content/RightArrow");
		if(tr != null)
		{
			UICamera.hoveredObject = tr.gameObject;
		}
	}

	/// <summary>
	/// Opens the chat page. assignStartedWith then dims any rows whose feature is disabled and
	/// picks the first enabled row to hover.
	/// </summary>
	public void OnEnterChat()
	{
		if (MeneDescScriptionManager.Instance != null)
		{
			MeneDescScriptionManager.Instance.showMenuDesLv1("UI_HELPOPTIONS_03_HEADER", 0.5f);
		}

		activeSubMenuObj = transform.Find("ChatContainer").gameObject;

		UpdateControlButtons();

		activeSubMenuObj.SetActive(true);

		currentSubmenu = OptionMenuType.CHAT;
		
		Transform tr = transform.Find("ChatContainer/Chat/VF");
		assignStartedWith(tr);
		
		string displayText = string.Empty;
		// The VF label receives this localization key string as its text.
		displayText = "UI_HELPOPTIONS_02_OPTIONB_TITLE_X1";
		Transform checkVFLabelTr = transform.Find("ChatContainer/Chat/VF/Label");
		checkVFLabelTr.GetComponent<UILabel> ().text = displayText;
	}

	/// <summary>
	/// Opens the credits page; UpdateControlButtons is not called because credits have no back or
	/// default buttons to manage.
	/// </summary>
	public void OnEnterCredits()
	{
		if (MeneDescScriptionManager.Instance != null)
		{
			MeneDescScriptionManager.Instance.showMenuDesLv1("UI_HELPOPTIONS_05_HEADER", 0.5f);
		}

		activeSubMenuObj = transform.Find("CreditsContainer").gameObject;

		activeSubMenuObj.SetActive(true);

		currentSubmenu = OptionMenuType.CREDITS;
	}

	/// <summary>
	/// Opens the special rules page; the steps match OnEnterHouseRule apart from the container and
	/// header key.
	/// </summary>
	public void onEnterSpecialRule()
	{
		if (MeneDescScriptionManager.Instance != null)
		{
			MeneDescScriptionManager.Instance.showMenuDesLv1("UI_TUTORIAL_SPECIAL_OPTION_HEADER", 0.5f);
		}
		transform.Find("TutorialContainer").gameObject.SetActive(true);
		activeSubMenuObj = transform.Find("TutorialContainer/SpecialRuleContainer").gameObject;
		activeSubMenuObj.SetActive(true);

		transform.localPosition = new Vector3(0, 0, 0);

		currentSubmenu = OptionMenuType.SPECIALRULE;


		Transform tr = transform.Find("TutorialContainer/SpecialRuleContainer/TutorialSpecialRule/Content/RightArrow");
		if (tr != null)
		{
			UICamera.hoveredObject = tr.gameObject;
		}
	}

    /// <summary>
    /// Opens the classic rule book and records in save data that it has been shown, saving at once
    /// on each entry.
    /// </summary>
    public void onEnterClassicRule()
    {
        SimpleSingleton<SaveData>.Instance.SetValue(SaveDataKeys.IsShowedRulebook, "true");
        SimpleSingleton<SaveData>.Instance.Save();

        if (MeneDescScriptionManager.Instance != null)
		{
			MeneDescScriptionManager.Instance.showMenuDesLv1("UI_TUTORIAL_RULEBOOK_HEADER", 0.5f);
		}
		transform.Find("TutorialContainer").gameObject.SetActive(true);
		activeSubMenuObj = transform.Find("TutorialContainer/ClassicRuleContainer").gameObject;
		activeSubMenuObj.SetActive(true);
        // Makes each UITweener on the container treat its current state as the end value.
        playTweens(activeSubMenuObj);

        currentSubmenu = OptionMenuType.CLASSICRULE;

		Transform tr = transform.Find("TutorialContainer/ClassicRuleContainer/TutorialClassicRule/Content/RightArrow");
		if (tr != null)
		{
			UICamera.hoveredObject = tr.gameObject;
		}
	}

	/// <summary>
	/// Callback to wrap different states of rulebook in in game menu
	/// </summary>
	public delegate void OnCloseRuleBookDelegate();
	/// <summary>
	/// Set by the OnShow*Back methods, invoked once by OverridingOnValidateClose and then cleared;
	/// inputEscape acts only while it is set.
	/// </summary>
	private OnCloseRuleBookDelegate m_CloseRuleBookCallBak = null;
	/// <summary>
	/// True while a rule book is shown through an OnShow*Back call; it stops Start from running its
	/// own submenu dispatch.
	/// </summary>
	private bool isInGameRulebookShow = false;
	/// <summary>
	/// Called when [show rule book back tutorial].
	/// To wrap behavior when showing RuleBook in tutorial status
	/// </summary>
	public void OnShowRuleBookBack(OnCloseRuleBookDelegate _CloseRuleBookCallBak, bool _forTutorial)
	{
		isInGameRulebookShow = true;
		onEnterClassicRule();
		transform.Find("SettingContainer").gameObject.SetActive(false);

		m_CloseRuleBookCallBak = _CloseRuleBookCallBak;

		if (_forTutorial)
		{
			Transform BackBtnTransform = transform.Find("TutorialContainer/ClassicRuleContainer/TutorialClassicRule/Content/ContinueBtn");
			BackBtnTransform.gameObject.SetActive(true);

			Transform TargetTransform = transform.Find("TutorialContainer/ClassicRuleContainer/TutorialClassicRule/");
			TargetTransform.localPosition = TargetTransform.localPosition + new Vector3(-0.1f, 0.5f, 0.0f);
		}
		else
		{
			Transform BackBtnTransform = transform.Find("TutorialContainer/ClassicRuleContainer/TutorialClassicRule/Content/BackBtn");
			BackBtnTransform.gameObject.SetActive(true);

			Transform LabelTransform = transform.Find("TutorialContainer/ClassicRuleContainer/TutorialClassicRule/Content/TitleLable");
			LabelTransform.gameObject.SetActive(true);

			Transform TargetTransform = transform.Find("TutorialContainer/ClassicRuleContainer/TutorialClassicRule/");
			TargetTransform.localPosition = TargetTransform.localPosition + new Vector3 (-0.1f, -0.4f, 0.0f);
		}

		// Registers the escape key with priority 1002 so back on the keypad closes the rule book;
		// onCloseRuleBookInPauseMenu and OnDestroy remove it.
		registerEscapeListener();
	}

    /// <summary>
    /// Called when [show houserule back].
    /// To wrap behavior when showing RuleBook in tutorial status
    /// </summary>
    public void OnShowHouseRuleBack(OnCloseRuleBookDelegate _CloseRuleBookCallBak)
    {
		isInGameRulebookShow = true;
		OnEnterHouseRule();
        transform.Find("SettingContainer").gameObject.SetActive(false);
        m_CloseRuleBookCallBak = _CloseRuleBookCallBak;
        Transform BackBtnTransform = transform.Find("TutorialContainer/HouseRuleContainer/TutorialHouseRule/Content/BackBtn");
        BackBtnTransform.gameObject.SetActive(true);

        Transform LabelTransform = transform.Find("TutorialContainer/HouseRuleContainer/TutorialHouseRule/Content/TitleLable");
        LabelTransform.gameObject.SetActive(true);

        Transform TargetTransform = transform.Find("TutorialContainer/HouseRuleContainer/TutorialHouseRule/");
        TargetTransform.localPosition = TargetTransform.localPosition + new Vector3(-0.1f, -0.4f, 0.0f);

        registerEscapeListener();
    }

	/// <summary>
	/// Called when [show special rule back].
	/// To wrap behavior when showing RuleBook in tutorial status
	/// </summary>
	public void OnShowSpecialRuleBack(OnCloseRuleBookDelegate _CloseRuleBookCallBak)
	{
		// Set before onEnterSpecialRule, as in the other OnShow*Back methods.
		isInGameRulebookShow = true;
		onEnterSpecialRule();
		transform.Find("SettingContainer").gameObject.SetActive(false);
		m_CloseRuleBookCallBak = _CloseRuleBookCallBak;

		Transform BackBtnTransform = transform.Find("TutorialContainer/SpecialRuleContainer/TutorialSpecialRule/Content/BackBtn");
		BackBtnTransform.gameObject.SetActive(true);

		Transform LabelTransform = transform.Find("TutorialContainer/SpecialRuleContainer/TutorialSpecialRule/Content/TitleLable");
		LabelTransform.gameObject.SetActive(true);

		Transform TargetTransform = transform.Find("TutorialContainer/SpecialRuleContainer/TutorialSpecialRule/");
		TargetTransform.localPosition = TargetTransform.localPosition + new Vector3(-0.1f, -0.4f, 0.0f);

		registerEscapeListener();
	}
	/// <summary>
	/// Called when [continue rule in game].
	/// To wrap behavior when showing RuleBook over a running game
	/// </summary>
	public void onCloseRuleBookInPauseMenu()
	{
		unregisterEscapeListener();

		isInGameRulebookShow = false;

		Transform BackBtnTransform = transform.Find("TutorialContainer/SpecialRuleContainer/TutorialSpecialRule/Content/BackBtn");
		BackBtnTransform.gameObject.SetActive(false);

		Transform BackBtnTransform2 = transform.Find("TutorialContainer/HouseRuleContainer/TutorialHouseRule/Content/BackBtn");
		BackBtnTransform2.gameObject.SetActive(false);

		Transform BackBtnTransform3 = transform.Find("TutorialContainer/ClassicRuleContainer/TutorialClassicRule/Content/BackBtn");
		BackBtnTransform3.gameObject.SetActive(false);

		OverridingOnValidateClose();
	}

	private void registerEscapeListener()
	{

		SimpleSingleton<KeypadInputManager>.Instance.TryAddEscapeListener(inputEscape, 1002);
	}

	private void unregisterEscapeListener()
	{
		SimpleSingleton<KeypadInputManager>.Instance.RemoveEscapeListener(inputEscape, 1002);
	}

	/// <summary>
	/// Acts on key release only and only while a close callback is pending; the callback stays set
	/// until the delayed close runs it.
	/// </summary>
	private void inputEscape(bool _isInputDown)
	{
		if (!_isInputDown && m_CloseRuleBookCallBak != null)
		{
			onCloseRuleBookInPauseMenu();
		}
	}

	/// <summary>
	/// Disables the collider on each direct child of the settings list so no row reacts while the
	/// screen adjust view is open.
	/// </summary>
	public void OnEnterScreenAdjust()
	{
		foreach (Transform trans in transform.Find("SettingContainer/Settings"))
		{
			trans.gameObject.GetComponent<BoxCollider>().enabled = false;
		}
	}

	public void OnBackScreenAdjust()
	{
		StartCoroutine(OnBackScreenAdjustInternal());
	}

	/// <summary>
	/// Delay to set enabled
	/// </summary>
	private IEnumerator OnBackScreenAdjustInternal()
	{
		// Colliders come back only at the end of the current frame, so the input that ended screen
		// adjust cannot also hit a settings row.
		yield return new WaitForEndOfFrame();
		foreach (Transform trans in transform.Find("SettingContainer/Settings"))
		{
			trans.gameObject.GetComponent<BoxCollider>().enabled = true;
		}
	}

	/// <summary>
	/// Shows the controller desc text.
	/// </summary>
	private void ShowControllerDescText()
	{
		// Index i gives the y of DescText(i+1); for example, i = 5 puts DescText6 at y 25.
		List<float> PS4PosYList = new List<float>() { 105f, -20f, -110f, 175f, 90f, 25f, -18f, -60f, -105f };

		for(int i = 0; i < 9; ++i)
		{
			string key = string.Empty;

			// Indices map to key suffixes 01, 02, 02, 03, 01, 04, 05, 06, 07. For example, i = 5
			// takes the i > 4 branch and gets suffix 04, and i = 4 falls to the last branch and
			// gets 01.
			if (i < 2)
			{
				key = "UI_HELPOPTIONS_01_GAMEPAD_0" + (i+1).ToString();
			}
			else if (i >= 2 && i < 4)
			{
				key = "UI_HELPOPTIONS_01_GAMEPAD_0" + i.ToString();
			}
			else if (i > 4)
			{
				key = "UI_HELPOPTIONS_01_GAMEPAD_0" + (i-1).ToString();
			}
			else
			{
				key = "UI_HELPOPTIONS_01_GAMEPAD_01";
			}

			string text = "ControllerContainer/Controller/Sprite/DescText"+(i+1).ToString();

			// Every DescText path must exist with a UILabel, because the lookup result is used
			// without a null check.
			GameObject descTextGameobject = transform.Find(text).GetComponent<UILabel>().gameObject;
			descTextGameobject.GetComponent<UILabel>().text = key;
            Vector3 posV3 = descTextGameobject.transform.localPosition;
            posV3.y = PS4PosYList[i];
		    descTextGameobject.transform.localPosition = posV3;
		}
	}

	/// <summary>
	/// Called on every language change to refresh the text of every GeneralArrowSwitcher, not only
	/// those under this overlay.
	/// </summary>
	public void RealTimeUpdateGASText()
	{ 
		// Resources.FindObjectsOfTypeAll also returns inactive objects, so switchers in hidden
		// containers are updated as well.
		GeneralArrowSwitcher[] gASArray = (GeneralArrowSwitcher[])Resources.FindObjectsOfTypeAll(typeof(GeneralArrowSwitcher));
		for(int i = 0, count = gASArray.Length; i < count; i++)
		{
			gASArray[i].updateTextWhenLanguageChange();
		}
	}

    /// <summary>
    /// Play Tween
    /// </summary>
    /// <param name="_trans"></param>
    /// <param name="_forward"></param>
    private void playTweens(Transform _trans, bool _forward = true)
	{
		playTweens(_trans.gameObject, _forward);
	}

    /// <summary>
    /// Play Tween
    /// </summary>
    /// <param name="_obj"></param>
    /// <param name="_forward"></param>
    private void playTweens(GameObject _obj, bool _forward = true)
	{
        UITweener[] tweens = _obj.GetComponents<UITweener>();

		foreach (UITweener tween in tweens)
		{
            tween.SetEndToCurrentValue();
		}
	}

	/// <summary>
	/// The container of the submenu last opened; the open and close tweens fade the first UIPanel
	/// found under it.
	/// </summary>
	GameObject activeSubMenuObj;
	/// <summary>
	/// Set once by quitHOMenus and never reset, since the object is destroyed after closing.
	/// </summary>
	bool isQuiting;

	/// <summary>
	/// Open animation. Except on house rules, the overlay jumps instantly 2 units along z and its
	/// panel goes fully transparent. After 0.2 s both tween back over 0.25 s, and credits keep
	/// their position. At 0.25 s MenuManager is told the menu is shown, and at 0.7 s the view
	/// finishes its mobile action.
	/// </summary>
	void OverridingOnOpen()
	{
		MenuManagerUtil.UNITYMSGRECIEVED = true;
		if (currentSubmenu != OptionMenuType.HOUSERULES)
		{
			Vector3 initPos = transform.position;
			if (currentSubmenu != OptionMenuType.CREDITS)
			{
				TweenPosition.Begin(this.gameObject, 0.0f, initPos + new Vector3(0.0f, 0.0f, 2.0f));
			}
			
			if (activeSubMenuObj != null)
			{
				UIPanel panel = activeSubMenuObj.GetComponentInChildren<UIPanel>();
				// The panel must exist under the active container, because it is faded without a
				// null check.
				TweenAlpha.Begin(panel.gameObject, 0.0f, 0.0f);

				StartCoroutine(Misc.DelayToInvokeDo(
					() =>{
						if (currentSubmenu != OptionMenuType.CREDITS)
						{
							TweenPosition.Begin(this.gameObject, 0.25f, initPos);
						}
						TweenAlpha.Begin(panel.gameObject, 0.25f, 1f);

					}, 0.2f));
			}
		}

		StartCoroutine(Misc.DelayToInvokeDo(
			() =>{
				MenuManager.Instance.onMenuShown();
				// finish open action
				MainMenu3DEmbeddedContext context = (MainMenu3DEmbeddedContext)UIManager.Instance.GetViewContextByViewName(eUIViewName.MainMenu3DEmbeddedView);
				context.FinishOpenHelpOption();
			}, 0.25f));

		// This wait uses scaled time, unlike the real-time wait used when quitting.
		StartCoroutine(DelayToggleWaitingMask());

	}

	/// <summary>
	/// Close animation, the reverse of OverridingOnOpen: the overlay moves 2 units along z and
	/// fades out over 0.25 s, with house rules skipped and credits kept in place. When the tween
	/// time has passed, MenuManager is told, the close callback runs once, and the object is
	/// destroyed, which triggers OnDestroy.
	/// </summary>
	void OverridingOnValidateClose()
	{
		MenuManagerUtil.UNITYMSGRECIEVED = true;
		
		if (currentSubmenu != OptionMenuType.HOUSERULES)
		{
			Vector3 initPos = transform.position;
			if (currentSubmenu != OptionMenuType.CREDITS)
			{
				TweenPosition.Begin(this.gameObject, 0.25f, initPos + new Vector3(0.0f, 0.0f, 2.0f));
			}

			if (activeSubMenuObj != null)
			{
				UIPanel panel = activeSubMenuObj.GetComponentInChildren<UIPanel>();
				TweenAlpha.Begin(panel.gameObject, 0.25f, 0f);
			}
		}

		StartCoroutine(Misc.DelayToInvokeDo(
			() =>{
				if (MenuManager.Instance != null)
				{
					MenuManager.Instance.onMenuHidden(null);
				}
				
				// The callback is cleared after running, so a second close cannot call it twice.
				if (m_CloseRuleBookCallBak != null)
				{
					m_CloseRuleBookCallBak();
					m_CloseRuleBookCallBak = null;
				}
				
				Destroy(gameObject);
			}, 0.25f));
	}

	/// <summary>
	/// The back close uses the same animation and teardown as the validate close.
	/// </summary>
	void OverridingOnBackClose()
	{
		OverridingOnValidateClose();
	}

	IEnumerator DelayToggleWaitingMask()
	{
		yield return new WaitForSeconds (0.7f);
		MainMenu3DEmbeddedContext context = (MainMenu3DEmbeddedContext)UIManager.Instance.GetViewContextByViewName(eUIViewName.MainMenu3DEmbeddedView);
		if (context != null)
		{
			context.MobileFinishCurrentAction();
		}
	}

	private void resetChatSetting()
	{
		UICamera.hoveredObject = null;
		UICamera.selectedObject = null;

		Transform vfRoot = transform.Find("ChatContainer/Chat/VF");
		vfRoot.GetComponentInChildren<UIKeyNavigation>().enabled = false;

		Transform microphoneRoot = transform.Find("ChatContainer/Chat/Microphone");
		microphoneRoot.GetComponentInChildren<UIKeyNavigation>().enabled = false;
	}

	/// <summary>
	/// Works out keyboard navigation for a column of rows. It counts the rows reachable by the down
	/// links from _firstTransform and by the up links from where that walk stopped, dims and locks
	/// every row whose switcher reports its feature off, and hovers the first enabled row it
	/// visits. If any row was locked, all up and down links under the parent are cleared.
	/// </summary>
	public void assignStartedWith(Transform _firstTransform)
	{
		UICamera.hoveredObject = null;
		UICamera.selectedObject = null;

		bool loopDone = false;
		int downCount = 0;
		int upCount = 0;

		Transform checkDownTr = _firstTransform;
		GameObject nextDown = null;

		GameObject nextUp = null;

		// Follows the down links until one is null or leads back to _firstTransform; in the second
		// case the links form a loop, loopDone is set and the upward search is skipped.
		do 
		{
			nextDown = checkDownTr.GetComponent<UIKeyNavigation>().GetDown();
			
			if (nextDown != null)
			{
				if (nextDown != _firstTransform.gameObject)
				{
					++downCount;
					checkDownTr = nextDown.transform;
				}
				else
				{
					loopDone = true;
					break;
				}
			}
			
		}while(nextDown != null);

		// The upward count starts from where the downward walk stopped, not from _firstTransform.
		// Reaching _firstTransform also sets loopDone, which skips the upward pass below. For
		// example, if VF links down to Microphone and Microphone links up to VF, downCount is 1
		// and only the downward pass runs.
		if (!loopDone)
		{
			do 
			{
				nextUp = checkDownTr.GetComponent<UIKeyNavigation>().GetUp();
				
				if (nextUp != null)
				{
					if (nextUp != _firstTransform.gameObject)
					{
						++upCount;
						checkDownTr = nextUp.transform;
					}
					else
					{
						loopDone = true;
						break;
					}
				}
			}while(nextUp != null);
		}

		// failLoopTime records that at least one row was locked; targetTr keeps the first enabled
		// row in visiting order, starting with _firstTransform.
		bool failLoopTime = false;
		Transform targetTr = null;

		checkDownTr = _firstTransform;
		UIKeyNavigation firstTransformKeyNavigation = checkDownTr.GetComponentInChildren<UIKeyNavigation>();
		// A row counts as disabled only when it has a switcher with an Evt_IsEnable check that
		// returns false. Rows without that check, such as the settings rows, are always treated as
		// enabled.
		if (checkDownTr.GetComponentInChildren<GeneralArrowSwitcher>() != null
			&& checkDownTr.GetComponentInChildren<GeneralArrowSwitcher>().Evt_IsEnable != null
			&& !checkDownTr.GetComponentInChildren<GeneralArrowSwitcher>().Evt_IsEnable())
		{
			checkDownTr.GetComponent<UISprite> ().alpha = 0.3f;
			firstTransformKeyNavigation.enabled = false;
			failLoopTime = true;
		}
		else
		{
			if (targetTr == null)
			{
				targetTr = checkDownTr;
			}
		}

		checkDownTr = _firstTransform;

		// Revisits each counted row below the first one, applying the same dim-or-choose test.
		for(int i = 0; i < downCount; ++i)
		{
			GameObject down = checkDownTr.GetComponentInChildren<UIKeyNavigation>().GetDown();
			checkDownTr = down.transform;

			if (checkDownTr.GetComponentInChildren<GeneralArrowSwitcher>() != null
				&& checkDownTr.GetComponentInChildren<GeneralArrowSwitcher>().Evt_IsEnable != null
				&& !checkDownTr.GetComponentInChildren<GeneralArrowSwitcher>().Evt_IsEnable())
			{
				checkDownTr.GetComponent<UISprite> ().alpha = 0.3f;
				checkDownTr.GetComponentInChildren<UIKeyNavigation>().enabled = false;
				failLoopTime = true;
			}
			else
			{
				if (targetTr == null)
				{
					targetTr = checkDownTr;
				}
			}
		}

		// Rows above the first are walked only when no loop was found.
		if (!loopDone)
		{
			checkDownTr = _firstTransform;
			
			for(int i = 0; i < upCount; ++i)
			{
				GameObject down = checkDownTr.GetComponentInChildren<UIKeyNavigation>().GetUp();
				checkDownTr = down.transform;
				
				if (checkDownTr.GetComponentInChildren<GeneralArrowSwitcher>() != null
					&& checkDownTr.GetComponentInChildren<GeneralArrowSwitcher>().Evt_IsEnable != null
					&& !checkDownTr.GetComponentInChildren<GeneralArrowSwitcher>().Evt_IsEnable())
				{
					checkDownTr.GetComponent<UISprite> ().alpha = 0.3f;
					checkDownTr.GetComponentInChildren<UIKeyNavigation>().enabled = false;
					failLoopTime = true;
				}
				else
				{
					if (targetTr == null)
					{
						targetTr = checkDownTr;
					}
				}
			}
		}

		if (targetTr != null)
		{	
			UICamera.hoveredObject = targetTr.gameObject;
		}

		// Once any row is locked, up and down links are removed from every navigation component
		// under the parent, so the controller cannot move focus between rows.
		if (failLoopTime)
		{
			Transform parent = _firstTransform.parent;
			
			UIKeyNavigation[] naviGArray = parent.GetComponentsInChildren<UIKeyNavigation>();
			foreach(UIKeyNavigation naviG in naviGArray)
			{
				naviG.onUp = null;
				naviG.onDown = null;
			}
		}

	}

	/// <summary>
	/// Re-reads the camera switcher value and re-runs the navigation setup from that row, which
	/// dims it when video chat is now disabled.
	/// </summary>
	public void DisableVideoToggler()
	{
		Transform videoTransform = transform.Find("ChatContainer/Chat/VF");
		videoTransform.GetComponentInChildren<GeneralArrowSwitcher>().refresh();
		assignStartedWith(videoTransform);
	}

	/// <summary>
	/// Same as DisableVideoToggler for the microphone row.
	/// </summary>
	public void DisableAudioToggler()
	{
		Transform audioTransform = transform.Find("ChatContainer/Chat/Microphone");
		audioTransform.GetComponentInChildren<GeneralArrowSwitcher>().refresh();
		assignStartedWith(audioTransform);
	}

	public void OnSyncHelpOptionData(object _msg)
	{
		// Exact type comparison, so only PL_MessageHelpOption itself triggers a reset, not a
		// derived message type.
		if (_msg.GetType() == typeof(PL_MessageHelpOption))
		{
			ResetHelpOption();
		}
	}

	/// <summary>
	/// Resets the help option.
	/// </summary>
	void ResetHelpOption()
	{
		// Language and CardHint are skipped in the pause menu because onEnterSettings removes
		// those rows there.
		if (!isInPauseMenu())
		{
			GeneralArrowSwitcher languageGAS = LanguageArrowRoot.transform.GetComponent<GeneralArrowSwitcher>();
			// The language list is fetched from the adaptor again before the refresh.
			languageGAS.SetMappingList(SimpleSingleton<HOAdaptor>.Instance.GetAllLanguagesLocalizationKey());
			languageGAS.refresh();

			CardHintArrowRoot.transform.GetComponent<GeneralArrowSwitcher>().refresh();
		}
		MusicProgressBar.transform.GetComponent<progressBarManager>().Refresh(SimpleSingleton<HOAdaptor>.Instance.getAudio_Music());
		SoundProgressBar.transform.GetComponent<progressBarManager>().Refresh(SimpleSingleton<HOAdaptor>.Instance.getAudio_Sound());
		VoiceArrowRoot.transform.GetComponent<GeneralArrowSwitcher>().refresh();

		CameraChatArrowRoot.transform.GetComponent<GeneralArrowSwitcher>().refresh();
		VoiceChatArrowRoot.transform.GetComponent<GeneralArrowSwitcher>().refresh();

		// When a chat feature is off, its row's navigation is re-run so the row is dimmed and
		// locked.
		if(SimpleSingleton<HOAdaptor>.Instance.getEnableVideoChat() == false)
		{
			DisableVideoToggler();
		}
		
		if(SimpleSingleton<HOAdaptor>.Instance.getEnableVoiceChat() == false)
		{
			DisableAudioToggler();
		}
	}

	/// <summary>
	/// Passes a synced credits speed-up state to the credits controller; the CreditsContent path
	/// must exist.
	/// </summary>
	public void ProcessPlaylinkCreditsSpeedup(PL_MessageSyncCreditsOperation.CreditsOperaion _currentPlayState)
	{
		transform.Find("CreditsContainer/Credits/CreditsContent").GetComponent<CredtisController>().PressSpeedUpCreditsBtn(_currentPlayState);
	}

	/// <summary>
	/// Closes the credits the same way the credits back button does.
	/// </summary>
	public void ProcessPlaylinkCreditsClose()
	{
		transform.Find("CreditsContainer/Credits/CreditsContent").GetComponent<CredtisController>().PressCreditsBackBtn();
	}
}
