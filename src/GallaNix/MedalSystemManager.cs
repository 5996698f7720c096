/*
 * Runs the medal screen for one title category. It keeps the titles of m_currentTitleType,
 * animates the category header, and builds one TitleItem per title under a CircleMotionController.
 * The controller then drives the screen through static events. OnMove passes the selected title to
 * OnMoveDone, which rebuilds the mission panel. OnCircleMotionStart subscribes OnNavigate, which
 * hides the panel and plays an arrow tween while the list turns. MedalInputListener maps menu
 * clicks to a MedalPageOperation and forwards it to the controller. Instance points at the live
 * screen from Awake until OnDestroy, which also restores the menu content that Start hid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UIFramework;
using Valdemex.Util;
using Valdemex.Components;
using UNO.GamePlay;
using GallaNix.Localization;

namespace GallaNix
{
    public class MedalSystemManager : MonoBehaviour
    {

        /// <summary>
        /// Category shown by the next screen that starts. It is static, so it outlives any instance
        /// and must be set before Start runs GetTitleMissionInfos. Classic is used if nothing sets
        /// it.
        /// </summary>
        public static ETitleType m_currentTitleType = ETitleType.Classic;

        /// <summary>
        /// Commands built by MedalInputListener from a click and passed to
        /// CircleMotionController.inputHandle. eNone is still forwarded when the click matches
        /// nothing.
        /// </summary>
        public enum MedalPageOperation
        {
            eNavigationUp,
            eNavigationDown,
            eSetFavourite,
            eBack,
            eNone,
        }

        //GameObject
        public GameObject m_missionItem;
        public GameObject m_titleItem;
        public GameObject m_circleMotionController;
        public GameObject m_typeNameLabel;
        public GameObject m_typeProgressLabel;
        public GameObject m_missionPanelBackground;
        public GameObject m_missionPanelContainer;
        public GameObject m_missionPanel;
        public GameObject m_amountContainer;
        public GameObject m_arrowContainer;
        public GameObject m_arrowUp;
        public GameObject m_arrowDown;

        //Singleton
        public static MedalSystemManager Instance
        {
            get
            {
                return m_instance;
            }
        }
        /// <summary>
        /// Set in Awake and cleared in OnDestroy, so Instance is null whenever no medal screen
        /// exists.
        /// </summary>
        private static MedalSystemManager m_instance;

        //Data
        private List<TitleData> m_titleDatas;

        public GameObject m_btnPanel;
        //TouchDisable
        private bool m_isMissionPanelPlayingAnimation;

        private void Awake()
        {
            // Published first so later code in this frame can already reach the screen through
            // Instance.
            m_instance = this;

            //Init Widget
            m_missionPanelBackground.SetActive(false);
            // The panel background and arrows stay hidden until the first OnMoveDone shows them.
            m_arrowContainer.SetActive(false);

            // Looked up by scene path; if nothing is found the field stays null and the hide below
            // is skipped.
            m_btnPanel = GameObject.Find("Desktop/BtnPanel");

            // Set TypeNameWidget
            InitTypeNameWidget();

            if(m_btnPanel != null)
            {
                m_btnPanel.SetActive(false);
            }

            //Screen Width Adaptor
            this.transform.localScale = new Vector3(Util.ScreenWidthAdaptorScale * this.transform.localScale.x, Util.ScreenWidthAdaptorScale * this.transform.localScale.y, Util.ScreenWidthAdaptorScale * this.transform.localScale.z);
        }

        // Use this for initialization
        void Start()
        {
            // Hides the default menu content and the card deck while the screen is open. OnDestroy
            // turns both back on in the same pairing.
            if(MenuManager.Instance != null)
            {
                MenuManager.Instance.ToggleDefaultButtonContent(false);
            }
            MenuManagerUtil.toggleCardDeck(false);

            //Register CircleMotionDelegate
            CircleMotionController.OnMove += OnMoveDone;
            // OnNavigate is not subscribed here. It is added only in OnCircleMotionStart, so turns
            // are handled once the controller has started its motion.
            CircleMotionController.OnCircleMotionStart += OnCircleMotionStart;

            GetTitleMissionInfos();
        }

        protected void uplinkErrorHandler(EventBase _evt)
        {

        }

        private void OnDestroy()
        {
            // The controller events are static and would keep pointing at this destroyed object if
            // not removed. Removing OnNavigate when it was never added does nothing.
            MenuManagerUtil.toggleCardDeck(true);
            if(MenuManager.Instance != null)
            {
                MenuManager.Instance.ToggleDefaultButtonContent(true);
            }

            CircleMotionController.OnMove -= OnMoveDone;
            CircleMotionController.OnCircleMotionStart -= OnCircleMotionStart;
            CircleMotionController.OnNavigate -= OnNavigate;

            m_instance = null;
        }

        /// <summary>
        /// Timeline: at 0 s the header labels are filled and the name tweens start. At 0.1 s the
        /// amount tweens and the list coroutine start. That coroutine waits its own 0.1 s, so
        /// titles appear near 0.2 s.
        /// </summary>
        private IEnumerator StartInitAnimation()
        {
            //Init State
            m_typeNameLabel.GetComponent<UIWidget>().alpha = 0;
            // Alpha is set to 0 first so the labels don't flash at full opacity before their
            // tweens take over.
            m_amountContainer.GetComponent<UIWidget>().alpha = 0;
            SetTypeTotalPercent();
            SetTypeName();

            //Play Animation
            m_typeNameLabel.GetComponent<TweenPosition>().tweenFactor = 0;
            m_typeNameLabel.GetComponent<TweenPosition>().Play(true);
            m_typeNameLabel.GetComponent<TweenAlpha>().tweenFactor = 0;
            m_typeNameLabel.GetComponent<TweenAlpha>().Play(true);

            yield return new WaitForSeconds(0.1f);

            m_amountContainer.GetComponent<TweenPosition>().tweenFactor = 0;
            m_amountContainer.GetComponent<TweenPosition>().Play(true);
            m_amountContainer.GetComponent<TweenAlpha>().tweenFactor = 0;
            m_amountContainer.GetComponent<TweenAlpha>().Play(true);

            //Start rendering title list
            StartCoroutine(RenderTitleMissionList());

            // Nothing follows this wait, so the coroutine just ends after it.
            yield return new WaitForSeconds(0.1f);
        }

        /// <summary>
        /// Pulls every title from TitleXPSystem and keeps those of m_currentTitleType, then starts
        /// the intro animation. For a type other than the three cases, m_titleDatas keeps its old
        /// value, which is null on a fresh instance. The render step then draws nothing.
        /// </summary>
        private void GetTitleMissionInfos()
        {
            //Get Title Data
            List<TitleData> titleDatas = SimpleSingleton<TitleXPSystem>.Instance.FetchAllTitle();

            switch(m_currentTitleType)
            {
                case ETitleType.Fun:
                    // FindAll returns a new list, so later changes to m_titleDatas leave the list
                    // TitleXPSystem returned untouched.
                    m_titleDatas = titleDatas.FindAll((TitleData titleData) => 
                    {
                        return titleData.Type == ETitleType.Fun;
                    });
                    break;
                case ETitleType.Classic:
                    m_titleDatas = titleDatas.FindAll((TitleData titleData) =>
                    {
                        return titleData.Type == ETitleType.Classic;
                    });
                    break;
                case ETitleType.Social:
                    m_titleDatas = titleDatas.FindAll((TitleData titleData) =>
                    {
                        return titleData.Type == ETitleType.Social;
                    });
                    break;
            }

            StartCoroutine(StartInitAnimation());
        }

        private IEnumerator RenderTitleMissionList()
        {
            // Lets the header tweens begin before the list is rebuilt.
            yield return new WaitForSeconds(0.1f);

            // DestroyImmediate lowers childCount at once. Destroy would only remove the children
            // at the end of the frame, so this loop would never finish.
            while (m_circleMotionController.transform.childCount > 0)
            {
                DestroyImmediate(m_circleMotionController.transform.GetChild(0).gameObject);
            }

            //Render Title List
            if(this.m_titleDatas != null)
            {
                int titleLength = this.m_titleDatas.Count;
                for (int i = 0; i < titleLength; i++)
                {
                    GameObject titleItem = GameObject.Instantiate(this.m_titleItem);
                    // Passing false keeps the prefab's local position, rotation and scale under
                    // the controller instead of its world placement.
                    titleItem.transform.SetParent(this.m_circleMotionController.transform, false);
                    titleItem.GetComponent<TitleItem>().m_data = this.m_titleDatas[i];

                    // The index is read again for each item. The item whose position matches the
                    // controller's selected index starts as Current and the rest as Other.
                    int currentIndex = this.m_circleMotionController.GetComponent<CircleMotionController>().currentSelectedItemIndex;
                    if (i == currentIndex)
                    {
                        titleItem.GetComponent<TitleItem>().SetStatus(TitleItem.EState.Current);
                    }
                    else
                    {
                        titleItem.GetComponent<TitleItem>().SetStatus(TitleItem.EState.Other);
                    }
                }
                // Motion is started only when there is a list to show.
                m_circleMotionController.GetComponent<CircleMotionController>().StartCircleMotion();
            }
        }

        /// <summary>
        /// Fills the header with the localized category name. Classic, Fun and Social use the terms
        /// CAT01, CAT02 and CAT03; any other type leaves the label unchanged.
        /// </summary>
        private void SetTypeName()
        {
            switch(m_currentTitleType)
            {
                case ETitleType.Classic:
                    m_typeNameLabel.GetComponent<UILabel>().text = LocalizationManager.Instance.GetTermTranslation("UI_TITLE_CAT01_NAME", false, null);
                    break;
                case ETitleType.Fun:
                    m_typeNameLabel.GetComponent<UILabel>().text = LocalizationManager.Instance.GetTermTranslation("UI_TITLE_CAT02_NAME", false, null);
                    break;
                case ETitleType.Social:
                    m_typeNameLabel.GetComponent<UILabel>().text = LocalizationManager.Instance.GetTermTranslation("UI_TITLE_CAT03_NAME", false, null);
                    break;
            }
        }

        private void SetTypeTotalPercent()
        {
            // Turns a 0..1 ratio into a whole percent by truncating. For example, 0.756 becomes
            // 75.6 and then 75.
            m_typeProgressLabel.GetComponent<UILabel>().text = ((int)(SimpleSingleton<TitleXPSystem>.Instance.TitleProgress(m_currentTitleType) * 100)).ToString();
        }

        /// <summary>
        /// Runs when the controller reports the item it moved to. It shows the arrows and panel,
        /// replaces the mission rows with those of that title, resizes the panel and updates the
        /// bottom button.
        /// </summary>
        private void OnMoveDone(GameObject _go)
        {

            m_missionPanelBackground.SetActive(true);
            m_arrowContainer.SetActive(true);

            ShowArrowContainer();
            ToggleMissionPanel(true);

            //Clear previous mission items
            while (m_missionPanelContainer.transform.childCount > 0)
            {
                // Destroyed immediately, so the old rows are gone before the new ones are added
                // and the grid reposition below lays out only new rows.
                DestroyImmediate(m_missionPanelContainer.transform.GetChild(0).gameObject);
            }

            //Set Title to Current
            ResetTitlesState();
            _go.GetComponent<TitleItem>().SetStatus(TitleItem.EState.Current);

            //Render Mission List
            int missionItemLength = _go.GetComponent<TitleItem>().m_data.MissionRequirements.Count;
            for (int i = 0; i < missionItemLength; i++)
            {
                GameObject missionItem = GameObject.Instantiate(this.m_missionItem);
                missionItem.transform.SetParent(this.m_missionPanelContainer.transform, false);
                // m_order is this row's index into MissionRequirements, and MissionItem uses it to
                // find its requirement entry.
                missionItem.GetComponent<MissionItem>().m_order = i;
                missionItem.GetComponent<MissionItem>().m_data = _go.GetComponent<TitleItem>().m_data.MissionRequirements[i];
                missionItem.GetComponent<MissionItem>().m_titleData = _go.GetComponent<TitleItem>().m_data;
                // Called last, because UpdateState reads m_order, m_data and m_titleData, which
                // the lines above set.
                missionItem.GetComponent<MissionItem>().UpdateState();
            }

            //Reposition Mission Container
            this.m_missionPanelContainer.GetComponent<UIGrid>().repositionNow = true;
            this.m_missionPanelContainer.GetComponent<UIGrid>().Reposition();

            //Resize MissionPanel Container
            ResizeMissionPanelContainer(missionItemLength);

            SetButtonContent(_go.GetComponent<TitleItem>().m_data);
        }

        /// <summary>
        /// Only 3 or 4 rows are handled. Each extra row raises the container by 100 and the
        /// background by 228 (716 to 944). Any other count keeps the previous layout.
        /// </summary>
        private void ResizeMissionPanelContainer(int _row)
        {
            if(_row == 3)
            {
                this.m_missionPanelContainer.transform.localPosition = new Vector3(0, 200f, 0);
                this.m_missionPanelBackground.GetComponent<UIWidget>().width = 1056;
                this.m_missionPanelBackground.GetComponent<UIWidget>().height = 716;
            }
            else if(_row == 4)
            {
                this.m_missionPanelContainer.transform.localPosition = new Vector3(0, 300f, 0);
                this.m_missionPanelBackground.GetComponent<UIWidget>().width = 1056;
                this.m_missionPanelBackground.GetComponent<UIWidget>().height = 944;
            }
        }

        public void ResetTitlesState()
        {
            // Goes through every item the controller tracks in allItemTrans. Each one must carry a
            // TitleItem component.
            int titleCount = this.m_circleMotionController.GetComponent<CircleMotionController>().allItemTrans.Count;
            for (int i = 0; i < titleCount; i++)
            {
                GameObject titleObj = this.m_circleMotionController.GetComponent<CircleMotionController>().allItemTrans[i].gameObject; 
                titleObj.GetComponent<TitleItem>().SetStatus(TitleItem.EState.Other);
            }
        }

        /// <summary>
        /// The set-favourite tip is offered only for a title that is unlocked and not yet the
        /// favourite. Otherwise an empty string is passed, so no such button is shown.
        /// </summary>
        public void SetButtonContent(TitleData _data)
        {
            string content = string.Empty;

            if(!_data.IsFavourite && _data.Unlocked)
            {
                // The DefaultSetting prefix matches the button type that MedalInputListener maps
                // to eSetFavourite.
                content += "DefaultSetting:UI_TITLE_MENU_TIP_SET_FAV";
            }

            // If the embedded main menu view has no context, the buttons are not regenerated.
            MainMenu3DEmbeddedContext _context = (MainMenu3DEmbeddedContext)UIManager.Instance.GetViewContextByViewName(eUIViewName.MainMenu3DEmbeddedView);
            if (_context != null)
            {
                _context.GenerateCommonBtns(content, true);
            }
        }

        /// <summary>
        /// Hides the mission panel as the list starts to turn. Moving up plays the down arrow's
        /// scale tween and moving down plays the up arrow's. When the tween finishes, the arrow
        /// container fades out.
        /// </summary>
        private void OnNavigate(CircleMotionController.EDirection _dir)
        {
            try
            {
                ToggleMissionPanel(false);
                switch (_dir)
                {
                    case CircleMotionController.EDirection.Up:
                        m_arrowDown.GetComponent<TweenScale>().tweenFactor = 0;
                        EventDelegate animaionCompleteUp = new EventDelegate(this.HideArrowContainer);
                        m_arrowDown.GetComponent<TweenScale>().onFinished.Add(animaionCompleteUp);
                        m_arrowDown.GetComponent<TweenScale>().Play(true);
                        break;
                    case CircleMotionController.EDirection.Down:
                        m_arrowUp.GetComponent<TweenScale>().tweenFactor = 0;
                        EventDelegate animaionCompleteDown = new EventDelegate(this.HideArrowContainer);
                        m_arrowUp.GetComponent<TweenScale>().onFinished.Add(animaionCompleteDown);
                        m_arrowUp.GetComponent<TweenScale>().Play(true);
                        break;
                }
            }
            catch (Exception)
            {

            }
        }

        private void HideArrowContainer()
        {
            // Same alpha tween as ShowArrowContainer, played backward over 0.05 s to fade out.
            m_arrowContainer.GetComponent<TweenAlpha>().duration = 0.05f;
            m_arrowContainer.GetComponent<TweenAlpha>().Play(false);
        }

        private void ShowArrowContainer()
        {
            m_arrowContainer.GetComponent<TweenAlpha>().duration = 0.05f;
            m_arrowContainer.GetComponent<TweenAlpha>().Play(true);

            ShowArrows();
        }

        private void ShowArrows()
        {
            #region Reset Arrow State
            // All factors are rewound so each show replays the arrow intro from its start.
            m_arrowUp.GetComponent<TweenAlpha>().tweenFactor = 0;
            m_arrowUp.GetComponent<TweenPosition>().tweenFactor = 0;
            m_arrowDown.GetComponent<TweenAlpha>().tweenFactor = 0;
            m_arrowDown.GetComponent<TweenPosition>().tweenFactor = 0;
            #endregion

            #region Play Arrow Animation
            // Group 0 selects the intro tweens that UIPlayTween plays on each arrow.
            m_arrowUp.GetComponent<UIPlayTween>().tweenGroup = 0;
            m_arrowDown.GetComponent<UIPlayTween>().tweenGroup = 0;
            m_arrowUp.GetComponent<UIPlayTween>().Play(true);
            m_arrowDown.GetComponent<UIPlayTween>().Play(true);
            #endregion
        }

        /// <summary>
        /// Rewinds every tween on the panel, then plays group 0 to show it or group 1 to hide it.
        /// Both play forward, so hiding depends on group 1's own tweens running from visible to
        /// hidden.
        /// </summary>
        private void ToggleMissionPanel(bool _show)
        {
            // The busy flag goes up before the tweens start and is not lowered here.
            OnMissionPanelPlayAnimationStart();
           
            UITweener[] tweens = m_missionPanel.GetComponents<UITweener>();
            for(int i = 0; i < tweens.Length; i++)
            {
                tweens[i].tweenFactor = 0;
            }

            if(_show)
            {
                m_missionPanel.GetComponent<UIPlayTween>().tweenGroup = 0;
                m_missionPanel.GetComponent<UIPlayTween>().Play(true);
            }
            else
            {
                m_missionPanel.GetComponent<UIPlayTween>().tweenGroup = 1;
                m_missionPanel.GetComponent<UIPlayTween>().Play(true);
            }
        }

        /// <summary>
        /// Marks the message as received, tells MenuManager the menu is shown, and finishes the
        /// open in the embedded view 1.2 s later.
        /// </summary>
        private void OverridingOnOpen()
        {
            MenuManagerUtil.UNITYMSGRECIEVED = true;
            MenuManager.Instance.onMenuShown();

            StartCoroutine(DelayToggleWaitingMask());
        }

        private void OverridingOnBackClose()
        {
            MenuManagerUtil.UNITYMSGRECIEVED = true;

            // The hidden notice is wrapped in a callback so it fires only after the close tweens
            // have had time to play.
            StartCoroutine(CloseOnBack(()=> 
            {
                MenuManager.Instance.onMenuHidden();
            }));
        }

        private IEnumerator CloseOnBack(Action _action)
        {
            // Both close tweens are rewound and played from the start, whatever state they were
            // in.
            this.gameObject.GetComponent<TweenAlpha>().tweenFactor = 0;
            this.gameObject.GetComponent<TweenPosition>().tweenFactor = 0;
            this.gameObject.GetComponent<TweenAlpha>().Play(true);
            this.gameObject.GetComponent<TweenPosition>().Play(true);

            // Waits 0.5 s for the close tweens before telling the menu manager the menu is hidden;
            // then the screen goes, as the other custom screens close themselves.
            yield return new WaitForSeconds(0.5f);

            if(_action != null)
            {
                _action();
                _action = null;
            }
            // Destroying the object triggers OnDestroy, which unsubscribes the events and restores
            // the deck and default buttons.
            Destroy(gameObject);
            yield return null;
        }

        private IEnumerator DelayToggleWaitingMask()
        {
            yield return new WaitForSeconds(1.2f);
            
            // Runs 1.2 s after opening. If the embedded view context exists, it tells it the medal
            // screen has opened and the current action is done.
            MainMenu3DEmbeddedContext _context = (MainMenu3DEmbeddedContext)UIManager.Instance.GetViewContextByViewName(eUIViewName.MainMenu3DEmbeddedView);
            if (_context != null)
            {
                _context.FinishOpenMedal();
                _context.MobileFinishCurrentAction();
            }
        }

        private void InitTypeNameWidget()
        {
            // The language is matched by exact name. Both Chinese variants get a 220-wide label
            // and every other language gets 180, both 40 high.
            if (LocalizationManager.Instance.CurrentLanguage == "Simplified Chinese" || LocalizationManager.Instance.CurrentLanguage == "Traditional Chinese")
            {
                // Free aspect lets width and height be set separately without one resizing the
                // other.
                m_typeNameLabel.GetComponent<UIWidget>().keepAspectRatio = UIWidget.AspectRatioSource.Free;
                m_typeNameLabel.GetComponent<UIWidget>().width = 220;
                m_typeNameLabel.GetComponent<UIWidget>().height = 40;
            }
            else
            {
                m_typeNameLabel.GetComponent<UIWidget>().keepAspectRatio = UIWidget.AspectRatioSource.Free;
                m_typeNameLabel.GetComponent<UIWidget>().width = 180;
                m_typeNameLabel.GetComponent<UIWidget>().height = 40;
            }
        }

        private void OnCircleMotionStart()
        {
            // Adds OnNavigate once the controller reports that motion has started. OnDestroy
            // removes it again.
            CircleMotionController.OnNavigate += OnNavigate;
        }

        public void OnMissionPanelPlayAnimationStart()
        {
            m_isMissionPanelPlayingAnimation = true;
        }

        public void OnMissionPanelPlayAnimationStop()
        {
            m_isMissionPanelPlayingAnimation = false;
        }

        /// <summary>
        /// Lets callers check whether a panel show or hide started and has not yet been reported
        /// stopped.
        /// </summary>
        public bool IsMissionPanelPlayingAnimation()
        {
            return this.m_isMissionPanelPlayingAnimation;
        }

        /// <summary>
        /// Only clicks are handled; any other event returns -1. A clicked object is checked against
        /// the two arrows. With no object, the button type picks favourite or back. Whatever the
        /// result, the operation goes to inputHandle, whose return value is passed back.
        /// </summary>
        public double MedalInputListener(eTouchOperation _event, GameObject _obj, MainMenu3DEmbeddedContext.eMainMenuButtonType _btnType)
        {
            double result = -1;
            if (_event == eTouchOperation.Click)
            {
                MedalPageOperation _OP = MedalPageOperation.eNone;
                if (_obj != null)
                {
                    if (_obj == m_arrowUp)
                    {
                        _OP = MedalPageOperation.eNavigationUp;
                    }
                    else if (_obj == m_arrowDown)
                    {
                        _OP = MedalPageOperation.eNavigationDown;
                    }
                }
                else
                {
                    if (_btnType == MainMenu3DEmbeddedContext.eMainMenuButtonType.DefaultSetting)
                    {
                        _OP = MedalPageOperation.eSetFavourite;
                    }
                    else if (_btnType == MainMenu3DEmbeddedContext.eMainMenuButtonType.Cancel)
                    {
                        _OP = MedalPageOperation.eBack;
                    }
                }
                result = m_circleMotionController.GetComponent<CircleMotionController>().inputHandle(_OP);
            }
            return result;
        }
    }
}
