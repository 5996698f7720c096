/*
 * Popup that shows another player's card. SetData takes a message and builds a PlayerDef from its
 * fields for the avatar view. It then fills the name label and hands the card data to the level,
 * title and match data components. The medal name area takes one of two layouts, depending on
 * whether a title picture URL came with the message. The only button handled is close; a click or
 * an escape release calls onClickBack on the bound context.
 */
using UnityEngine;
using System;
using UIFramework;
using UNO;

namespace GallaNix
{
    public class PlayerCardPopupView : PopupBaseView<PlayerCardPopupContext>
    {
        public GameObject Avatar = null;
        public GameObject LabelName = null;
        public GameObject LevelCom = null;
        public GameObject TitleCom = null;
        public GameObject MatchDataCom = null;
        public GameObject ButtonPanel = null;
        public GameObject m_CloseButton = null;

        /// <summary>
        /// Card data from the last SetData call; InitFavouriteTitle reads its TitleName, so this
        /// must be set before that runs.
        /// </summary>
        private PlayerCardData m_data = null;
        private PlayerDef m_playerDef = null;
        private Camera blurdCamera = null;

        public PlayerCardPopupView()
        {
        }

        public override void InitView(eUIViewName _viewName, int _depth, eViewRenderCamera _renderCamera,
            AfterOpenViewHandler _openHandler, AfterCloseViewHandler _closeHandler, ButtonPressedHandler _btnPressedHandler)
        {
            base.InitView(_viewName, _depth, _renderCamera, _openHandler, _closeHandler, _btnPressedHandler);

            // SelectedTarget bind
            binder.Add<GameObject>("SelectedTarget", onButtonClicked);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        public override void OnShow()
        {
            base.OnShow();
        }

        private void onButtonClicked(GameObject _oldValue, GameObject _newValue)
        {
            if (null != _newValue)
            {
                if (_newValue == m_CloseButton)
                {
                    PlayerCardPopupContext context = BingdingContext as PlayerCardPopupContext;
                    if(null != context)
                    {
                        context.onClickBack();
                    }
                }
            }
        }

        public void SetData(PL_MessagePlayerCardPopup _msgData)
        {
            m_playerDef = new PlayerDef();
            m_playerDef.PlayerUid = _msgData.playerUID;
            // Position and type arrive as integers and are cast straight to Deck_Enum and
            // PlayerType.
            m_playerDef.Position = (Deck_Enum)(_msgData.playerPos);
            m_playerDef.Type = (PlayerDef.PlayerType)(_msgData.playerType);
            m_playerDef.PlatformId = _msgData.onlineId;
            m_playerDef.PlayerActualName = _msgData.displayName;
            m_data = _msgData.playerCardData;
            LabelName.GetComponent<UILabel>().text = Util.GetPlayerDisplayName(m_data.PlayerName);

            PlaylinkPlayerInfoView playInfoView = Avatar.GetComponent<PlaylinkPlayerInfoView>();
            playInfoView.PlayerDef = m_playerDef;

            // Runs after m_data is assigned above, since the title layout reads the title name
            // from it.
            InitFavouriteTitle(_msgData.TitlePicURL);

            LevelCom.GetComponent<PlayerCardLevel>().SetData(m_data.Level, m_data.LevelProgression, _msgData.XPRequirement);

            TitleCom.GetComponent<PlayerCardTitle>().SetData(m_data);

            MatchDataCom.GetComponent<PlayerCardMatchData>().SetData(m_data);
        }

        private void InitFavouriteTitle(string _titlePicURL)
        {
            // Only an exactly empty URL picks the placeholder; a null URL compares unequal and
            // takes the titled layout.
            if (_titlePicURL != string.Empty)
            {
                ShowAvaiableTitleData(m_data.TitleName);
            }
            else
            {
                ShowPlaceholderTitleData();
            }
        }

        private void ShowPlaceholderTitleData()
        {
            //active sprite name and set position (name label position)
            transform.Find("Background/MedalNameBg/MedalName1").gameObject.SetActive(false);
            // Vector3 is a value type, so the copy is edited and assigned back to move the label.
            Vector3 v3 = transform.Find("Background/MedalNameBg/MedalName2").localPosition;
            // Placeholder layout: with the first name line hidden, the second line sits at y 5
            // inside a background 70 high.
            v3.y = 5;
            transform.Find("Background/MedalNameBg/MedalName2").localPosition = v3;
            transform.Find("Background/MedalNameBg").GetComponent<UISprite>().height = 70;
        }

        private void ShowAvaiableTitleData(string _titleName)
        {
            //active sprite name and set position (name label position)
            transform.Find("Background/MedalNameBg/MedalName1").gameObject.SetActive(true);
            transform.Find("Background/MedalIconSlot").gameObject.SetActive(false);

            Vector3 v3 = transform.Find("Background/MedalNameBg/MedalName2").localPosition;
            // Titled layout: the second line drops to y -20 and the background grows to 120 so
            // both lines fit, with the icon slot hidden.
            v3.y = -20;
            transform.Find("Background/MedalNameBg/MedalName2").localPosition = v3;
            transform.Find("Background/MedalNameBg").GetComponent<UISprite>().height = 120;
            transform.Find("Background/MedalNameBg/MedalName1").GetComponent<UILabel>().text = GallaNix.Localization.LocalizationManager.Instance.GetTermTranslation(_titleName, false, null, string.Empty);
        }

        protected override void showWithAni()
        {
            showWithAni(transform.Find("Background"));
        }

        protected override void inputEscape(bool _isInputDown)
        {
            // Acts only on the key release, and only while the close button exists and is active,
            // by replaying a close click.
            if (!_isInputDown && null != m_CloseButton && m_CloseButton.activeSelf)
            {
                onButtonClicked(null, m_CloseButton);
            }
        }
    }//class
}//namespace
