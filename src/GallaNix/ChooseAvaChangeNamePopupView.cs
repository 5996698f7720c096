/*
 * Shows a popup where the player picks an avatar from a grid and edits a display name. InitView
 * hooks the binder's "SelectedTarget" value to onButtonClicked and reads the saved avatar index.
 * It then builds the grid items, highlights the saved avatar and fills the name field.
 * OnClickAvatar records the picked index and sets clickedAvatar. On Done, onButtonClicked checks
 * the name for dirty words and then hands the avatar index and name to the bound context. A short
 * per-avatar voice clip is throttled by m_playAudioDuration, which Update counts down.
 */
using UIFramework;
using UNOSave;
using Valdemex.Util;
using UnityEngine;
using GallaNix.Localization;

namespace GallaNix
{
    public class ChooseAvaChangeNamePopupView : PopupBaseView<ChooseAvaChangeNamePopupContext>
    {
        public AudioSource m_AudioSource;
        public GameObject m_CloseButton;
        public GameObject m_DoneButton;
        public GameObject DoneButtonInFocrceModify;
        public UISprite   m_ChossedAvatar;
        public UILabel    m_EnterNameLabel;
        public UIInput    m_EnterNameInput;
        /// <summary>
        /// Filled by initAvatars in creation order, so a list index equals the avatar number used
        /// in the "playlink_icon_" sprite names.
        /// </summary>
        public System.Collections.Generic.List<GameObject> m_ChosenAvatars;

        /// <summary>
        /// Saved avatar index read at open; it drives the initial Selected/Tick highlight and the
        /// preview sprite.
        /// </summary>
        private int m_currentAvatarIndex;
        /// <summary>
        /// Only read on Done when clickedAvatar is true; otherwise the saved index is sent instead.
        /// </summary>
        private int m_currentChosenAvatarIndex;
        private int m_chosenAvatarIndexPage;
        /// <summary>
        /// Decides whether Done sends the picked index or the saved one.
        /// </summary>
        private bool clickedAvatar;

        /// <summary>
        /// Number of grid items initAvatars creates; item i shows sprite "playlink_icon_" + i.
        /// </summary>
        public int itemTotalCount = 1;

        private const int m_playlinkAvatarCount = 20;

        public Vector3 posOffset = Vector3.zero;

        private float m_playAudioDuration = 0.0f;  //播放时长
        /// <summary>
        /// With 0.4 seconds, a second avatar click inside that window still plays the tap sound but
        /// skips the avatar voice.
        /// </summary>
        private const float PLAY_AVATAR_AUDIO_INTRVAL = 0.4f;//设置播放时长

        public override void InitView(eUIViewName _viewName, int _depth, eViewRenderCamera _renderCamera, AfterOpenViewHandler _openHandler, AfterCloseViewHandler _closeHandler, ButtonPressedHandler _btnPressedHandler)
        {
            base.InitView(_viewName, _depth, _renderCamera, _openHandler, _closeHandler, _btnPressedHandler);
            // Routes every clicked GameObject reported under "SelectedTarget" to onButtonClicked,
            // including Done, the force-modify Done button and Close.
            binder.Add<GameObject>("SelectedTarget", onButtonClicked);

            // Must be read before initAvatars, because updateChosenAvatar compares each item
            // against this index.
            m_currentAvatarIndex = PlaylinkPlayerManager.GetMyAvatarIndex();

            // The items must exist first, since updateChosenAvatar only walks objects already in
            // m_ChosenAvatars.
            initAvatars();

            updateChosenAvatar();

            initEnterName();
        }

        protected override void inputEscape(bool _isInputDown)
        {
            // Acts only on key release and only while Close is visible, so Escape behaves exactly
            // like pressing Close.
            if (!_isInputDown && m_CloseButton.activeInHierarchy)
            {
                onButtonClicked(null, m_CloseButton);
            }
        }

		public void OnClickAvatar(GameObject _avatar)
		{
			// Set even if _avatar is not in the list, in which case m_currentChosenAvatarIndex
			// keeps its previous value.
			clickedAvatar = true;
			for (int i = 0; i < m_ChosenAvatars.Count; i++)
			{
				if (m_ChosenAvatars[i] == _avatar)
				{
					// refresh
					foreach (var avatar in m_ChosenAvatars)
					{
						// Every item is cleared first, so after the loop exactly one item shows
						// Selected and Tick.
						avatar.transform.Find("Selected").gameObject.SetActive(false);
                        avatar.transform.Find("Tick").gameObject.SetActive(false);
					}
					m_ChosenAvatars[i].transform.Find("Selected").gameObject.SetActive(true);
                    m_ChosenAvatars[i].transform.Find("Tick").gameObject.SetActive(true);
                    UIAudioClipManager.Instance.PlayAudioClip(UI_AUDIO_CLIP_TYPE.eTap);
                    // The tap sound always plays, but the voice clip may be skipped while the
                    // cooldown is still running.
                    playAvatarAudio(i);
                    // The preview follows the list index, e.g. the third item gives
                    // "playlink_icon_2".
                    m_ChossedAvatar.transform.GetComponent<UISprite>().spriteName = "playlink_icon_" + i;
					m_currentChosenAvatarIndex = i;
					break;
				}
			}
		}

        public void OnClickNotice()
        {
            // Hides this popup while the notice is up; the close callback passed below reactivates
            // it.
            this.gameObject.SetActive(false);
			CommonPopupContext popupContext = UIPopupManager.Instance.OpenSingleBtnCommonPopup(
				LocalizationManager.Instance.GetTermTranslation("UI_BUTTON_NOTICE")
				, LocalizationManager.Instance.GetTermTranslation("UI_MOBILE_TITLESCREEN_CUSTOMIZED_TIPS")
				, LocalizationManager.Instance.GetTermTranslation("UI_THEMECARD_POPUP_CLOSE")
				, () => { this.gameObject.SetActive(true); }
			);
            popupContext.SetMaskEnabled(true);
            popupContext.ShowView();
        }

        private void initEnterName()
        {
            m_EnterNameLabel.multiLine = false;
            // This localized placeholder is also compared in onButtonClicked to tell an untouched
            // field from a real name.
            m_EnterNameInput.defaultText =LocalizationManager.Instance.GetTermTranslation("UI_MOBILE_MENU_ENTERNAME") ;

            var playInfo = SimpleSingleton<PlaylinkPlayerManager>.Instance.GetPlaylinkPlayerInfo (SimpleSingleton<NetworksManager>.Instance.SelfUId);
            // Online with known player info: the online name is shown, the Mask child is enabled
            // and the label is dimmed to 75% alpha.
            if (playInfo != null && GameSetting.IsOnline()) {    
                m_EnterNameInput.defaultText = playInfo.ActualNameOnline;
                m_EnterNameLabel.text=playInfo.ActualNameOnline;
                m_EnterNameInput.transform.Find ("Mask").gameObject.SetActive (true);
                m_EnterNameLabel.color = new Color(1f,1f,1f,0.75f);
            } else {
                // Offline, or with no player info, a non-empty saved name is shown; otherwise the
                // placeholder stays and the label keeps its color.
                var changedName = SimpleSingleton<SaveData>.Instance.GetValue (SaveDataKeys.PlayerEnterName) as string;
                if (changedName != null && string.Empty != changedName) {
                    m_EnterNameInput.defaultText = changedName;
                    m_EnterNameLabel.text=changedName;
                    m_EnterNameLabel.color=Color.white;
                } 
                m_EnterNameInput.transform.Find ("Mask").gameObject.SetActive (false);
            }
        }

        private void initAvatars()
        {
            // Loaded once and cloned itemTotalCount times below.
            var item = Resources.Load("Prefabs/UI/PlayerInfo/ChooseAvatarItem", typeof(GameObject)) as GameObject;
            var parentBar = this.transform.Find("Background/ChangeAvatarTitle/Background/ChangeAvatar/Content");
            var uiGrid = parentBar.GetComponent<UIGrid>();
            for (int i = 0; i < itemTotalCount; i++)
            {                
                var newItem = Object.Instantiate(item);
                uiGrid.AddChild(newItem.transform);
                newItem.transform.localPosition = new Vector3 (this.transform.localPosition.x, 0f, 0f);
                newItem.transform.localScale = new Vector3 (1f,1f,1f);
                newItem.transform.Find("Normal").GetComponent<UISprite>().spriteName = "playlink_icon_" + i.ToString();
                // Each item gets a back-reference to this view, and its drag target is the
                // UIScrollView on this object, so dragging an item scrolls the grid.
                newItem.transform.GetComponent<ChooseAvatarItem>().scrollView = this;

                newItem.transform.GetComponent<UIDragScrollView>().scrollView = GetComponent<UIScrollView>();
                
                m_ChosenAvatars.Add(newItem);
            }

            updateChosenAvatar();
        }

        private void updateChosenAvatar()
        {   
            // Only the item whose index equals m_currentAvatarIndex is highlighted and updates the
            // preview; if the index is out of range, nothing is highlighted and the preview keeps
            // its sprite.
            for (int i = 0; i < m_ChosenAvatars.Count; i++)
            {
                if(m_currentAvatarIndex == i)
                {
                    m_ChosenAvatars[i].transform.Find("Selected").gameObject.SetActive(true);
                    m_ChosenAvatars[i].transform.Find("Tick").gameObject.SetActive(true);
                    m_ChossedAvatar.transform.GetComponent<UISprite>().spriteName = "playlink_icon_" + i;
                }
                else
                {
                    m_ChosenAvatars[i].transform.Find("Selected").gameObject.SetActive(false);
                    m_ChosenAvatars[i].transform.Find("Tick").gameObject.SetActive(false);
                }
            }
        }

        private void onButtonClicked(GameObject _oldValue, GameObject _newValue)
        {
            if (null != _newValue)
            {
                if (_newValue == m_DoneButton||_newValue == DoneButtonInFocrceModify)
                {
					// A name with dirty words empties the input and shows a notice; the popup
					// stays open and the context is not called.
					if (WordFilter.WordFilterManager.IsIncludeDirtyWords(m_EnterNameLabel.text))
                    {
                        m_EnterNameInput.value = string.Empty;
                        CommonPopupContext popupContext = UIPopupManager.Instance.OpenSingleBtnCommonPopup(
                            LocalizationManager.Instance.GetTermTranslation("UI_MOBILE_NOTIFICATION")
                            , LocalizationManager.Instance.GetTermTranslation("UI_MOBILE_INPUT_WORD_FILTER_TIPS_CONTENT")
                            , LocalizationManager.Instance.GetTermTranslation("UI_OPTION_OK")
                            , null
                            , eViewZOrder.e_DepthLevel11
                        );
                        popupContext.SetMaskEnabled(true);
                    }
					else
					{
						// If no avatar was clicked, the saved index is sent, so pressing Done
						// without a change keeps the current avatar.
						int index = clickedAvatar ? m_currentChosenAvatarIndex : PlaylinkPlayerManager.GetMyAvatarIndex();

						ChooseAvaChangeNamePopupContext popupContext = BingdingContext as ChooseAvaChangeNamePopupContext;
						if (null != popupContext)
						{
							// The order is avatar update, then an optional name update, then
							// onClickOK.
							popupContext.onUpdateAvatar(index);
							// An untouched localized placeholder is not a name, so it is not saved.
							bool showsPlaceholder = string.IsNullOrEmpty(m_EnterNameInput.value)
								&& m_EnterNameInput.defaultText == LocalizationManager.Instance.GetTermTranslation("UI_MOBILE_MENU_ENTERNAME");
							if (!showsPlaceholder)
							{
								popupContext.onUpdateName(m_EnterNameLabel.text);
							}
							popupContext.onClickOK();
						}
					}
                    // Played on both branches, including when the name is rejected.
                    UIAudioClipManager.Instance.PlayAudioClip(UI_AUDIO_CLIP_TYPE.eComfirm);
                }
                else if (_newValue == m_CloseButton)
                {
                    ChooseAvaChangeNamePopupContext popupContext = BingdingContext as ChooseAvaChangeNamePopupContext;
                    if (null != popupContext)
                    {
                        // Close only calls onClickBack; no avatar or name is passed to the
                        // context.
                        popupContext.onClickBack();
                    }
                    UIAudioClipManager.Instance.PlayAudioClip(UI_AUDIO_CLIP_TYPE.eCancel);
                }
            }
            
        }

        protected override void showWithAni()
        {
            showWithAni(this.transform.Find("Background").transform);
        }

        void Update()
        {
            if(m_playAudioDuration > 0)
            {
                // Counts down until the value is zero or below, e.g. 0.4 with a step of 0.02 takes
                // 20 frames.
                m_playAudioDuration -= Time.fixedDeltaTime;
            }
        }

        private void playAvatarAudio(int _avatarIndex)
        {
            if(m_playAudioDuration <= 0)
            {
                m_playAudioDuration = PLAY_AVATAR_AUDIO_INTRVAL;
                // The clip path is built from the index, e.g. 3 gives "Sound/HUD/avatar_3".
                UIAudioClipManager.Instance.PlayAudioClip("Sound/HUD/avatar_" + _avatarIndex.ToString());
            }
        }
        public void OnInputSubmit()
        {
            // Removes one trailing character at a time until the label's printed width is at most
            // 500.
            while (m_EnterNameLabel.printedSize.x > 500f)
            {
                m_EnterNameInput.value = m_EnterNameInput.value.Substring(0, m_EnterNameInput.value.Length - 1);
            }
        }

        public void OnInputChange()
        {
            // Applies the same 500-width trim on every edit, so the field never stays wider than
            // the submit check allows.
            while (m_EnterNameLabel.printedSize.x > 500f)
            {
                m_EnterNameInput.value = m_EnterNameInput.value.Substring(0, m_EnterNameInput.value.Length - 1);
            }
        }
    }
}
