/*
 * Runs the house rules tutorial pager. On enable it turns off the option panel's colliders, builds
 * pages from house rule and general rule metas, sorts them and shows page 1. Arrow clicks step
 * Model.currentPage and load the prefab picked by pageType: welcome, house rule, or general rule
 * for anything else. The view parents that prefab, and this class fills it with titles, texts and
 * an animator trigger. Help messages go out from HouesRuleInputListener on each arrow click,
 * separately from page turning.
 */
using System;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UIFramework;
using Valdemex.Util;
using GallaNix;

namespace GallaNix
{
    public class TutorialHouseRuleController : MonoBehaviour
    {
        public HouseRulePopupModel Model { get; set; }

        public TutorialHouseRuleMenu View { get; set; }

        public GameObject OptionPanel;
        
        public PageTurnTipsView m_PageTurnTips;


        /// <summary>
        /// Unity runs Awake before the first OnEnable, so the metas are loaded before OnEnable
        /// builds pages from them.
        /// </summary>
        private void Awake()
        {
            Model = gameObject.GetComponent<HouseRulePopupModel>();

            Model.LoadMeta();

            var view = gameObject.GetComponent<TutorialHouseRuleMenu>();
            View = view;
        }

        /// <summary>
        /// Releases the page list and both references when the component is destroyed; it assumes
        /// Awake set Model.
        /// </summary>
        private void OnDestroy()
        {
            Model.tutorialPages.Clear();
            View = null;
            Model = null;
        }
        public void OnEnable()
        {
			// 临时禁用菜单中的碰撞
            Collider[] objColliders = OptionPanel.GetComponentsInChildren<Collider>();
            // Every collider under OptionPanel is switched off while this tutorial is enabled, and
            // OnDisable switches them all back on.
            foreach (var objCollider in objColliders)
            {
                objCollider.enabled = false;
            }
            // The handler is static-event subscribed here and removed in OnDisable; the two calls
            // must stay balanced.
            UICamera.onNavigate += OnNavigate;

            // Only house rule and general rule metas become pages. The list grows on each enable,
            // and the Clear in OnDisable keeps a re-enable from doubling it.
            Model.tutorialPageMetas.ForEach(p =>
            {
                if (p is TutorialHouseRulePageMeta)
                {
                    var page = p as TutorialHouseRulePageMeta;
                    Model.AddPage(page);
                }
                else if (p is TutorialRulePageMeta)
                {
                    var page = p as TutorialRulePageMeta;
                    Model.AddPage(page);
                }
            });

            // Sorting before the count and ShowPage(1) makes page 1 the element SortPage leaves at
            // index 0.
            Model.SortPage();
            m_PageTurnTips.PageCount = Model.tutorialPages.Count;
            ShowPage(1);
        }

        public void OnDisable()
        {
			// 重新激活菜单中的碰撞
            Collider[] objColliders = OptionPanel.GetComponentsInChildren<Collider>();
            foreach (var objCollider in objColliders)
            {
                objCollider.enabled = true;
            }
            UICamera.onNavigate -= OnNavigate;
            Model.tutorialPages.Clear();
        }

        /// <summary>
        /// False when no view exists; otherwise true only for this view's left or right arrow
        /// object.
        /// </summary>
        public bool CheckIsClickCurrentPageArrow(GameObject _obj)
        {
            if (View != null && (View.leftArrow == _obj || View.rightArrow == _obj))
                return true;
            return false;
        }
        /// <summary>
        /// Any click on an arrow is reported, even at the first or last page where the click turns
        /// nothing; 0 means left and 1 means right. Non-click events and other targets send
        /// nothing.
        /// </summary>
        public void HouesRuleInputListener(eTouchOperation _event, GameObject _targetObj)
        {
            if( _event == eTouchOperation.Click )
            {
                if( _targetObj == View.leftArrow )
                {
                    PL_MessageHelpOption msgHelpOption = new PL_MessageHelpOption();
                    msgHelpOption.CurrentOperation = 0;
                    SimpleSingleton<NetworksManager>.Instance.SendData((UInt16)MessageId.ClickHelpOption, msgHelpOption);
                }
                else if (_targetObj == View.rightArrow)
                {
                    PL_MessageHelpOption msgHelpOption = new PL_MessageHelpOption();
                    msgHelpOption.CurrentOperation = 1;
                    SimpleSingleton<NetworksManager>.Instance.SendData((UInt16)MessageId.ClickHelpOption, msgHelpOption);
                }
            }
        }
        private void OnNavigate(GameObject go, KeyCode key)
        {
        }

        /// <summary>
        /// Pages run from 1 to the page count; the guard makes a click on the last page a no-op,
        /// and turning sends no message itself.
        /// </summary>
        public void OnRightArrowClick()
        {
            if (Model.currentPage >= Model.tutorialPages.Count)
                return;

            // Incrementing before the call keeps Model.currentPage equal to the page being shown.
            ShowPage(++Model.currentPage);

            var button = View.rightArrow.GetComponent<UIButton>();
            // ShowPage has already set this button, so the pulse is skipped on arriving at the
            // last page. With 4 pages, moving from 3 to 4 turns the right arrow off and nothing
            // animates.
            if (button.isEnabled)
            {
                //play arrow animation
                View.rightArrow.transform.DOComplete();
                // The DOComplete above ends any running pulse first, so this is the resting scale.
                // The scale dips to 0.4 over 0.1 s and comes back over 0.1 s.
                var orgScale = View.rightArrow.transform.localScale;
                var seq = DOTween.Sequence().SetTarget(View.rightArrow.transform);
                seq.Append(View.rightArrow.transform.DOScale(new Vector3(0.4f, 0.4f, 0.4f), 0.1f));
                seq.Append(View.rightArrow.transform.DOScale(orgScale, 0.1f));
            }
        }

        /// <summary>
        /// Mirrors OnRightArrowClick, stopping at page 1 and skipping the pulse when it arrives
        /// there.
        /// </summary>
        public void OnLeftArrowClick()
        {
            if (Model.currentPage <= 1)
                return;

            ShowPage(--Model.currentPage);

            var button = View.leftArrow.GetComponent<UIButton>();
            if (button.isEnabled)
            {
                //play arrow animation
                View.leftArrow.transform.DOComplete();
                var orgScale = View.leftArrow.transform.localScale;
                var seq = DOTween.Sequence().SetTarget(View.leftArrow.transform);
                seq.Append(View.leftArrow.transform.DOScale(new Vector3(0.4f, 0.4f, 0.4f), 0.1f));
                seq.Append(View.leftArrow.transform.DOScale(orgScale, 0.1f));
            }
        }

        /// <summary>
        /// Enables both arrows, then turns off the right one at or past the last page and the left
        /// one at or before page 1. With 4 pages, page 1 has only the right arrow, page 4 only the
        /// left, and pages 2 and 3 have both.
        /// </summary>
        void ShowPage(int pageNumber)
        {
            var leftButton = View.leftArrow.GetComponent<UIButton>();
            leftButton.isEnabled = true;
            var rightButton = View.rightArrow.GetComponent<UIButton>();
            rightButton.isEnabled = true;

            if (pageNumber >= Model.tutorialPages.Count)
            {
                rightButton.isEnabled = false;
            }

            if (pageNumber <= 1)
            {
                leftButton.isEnabled = false;
            }

            // The 1-based page number becomes a 0-based index for both the tips view and the model
            // indexer.
            m_PageTurnTips.PageNumber = pageNumber - 1;

            ShowPage(Model[pageNumber - 1]);
        }

        /// <summary>
        /// Any pageType other than welcome or house rule falls through to the general rule prefab.
        /// </summary>
        void ShowPage(TutorialPage page)
        {
            string pageRes;

            if (page.pageType == TutorialPageType.PAGE_WELCOME)
            {
                pageRes = "Prefabs/UI/MainMenu/Help&Option/TutorialWelcomPage";
            }
            else if (page.pageType == TutorialPageType.PAGE_HOUSERULE)
            {
                pageRes = "Prefabs/UI/MainMenu/Help&Option/TutorialHouseRulePage";
            }
            else
            {
                pageRes = "Prefabs/UI/MainMenu/Help&Option/TutorialRulePage";
            }

            var prefab = Resources.Load<GameObject>(pageRes);
            // Created at the origin with no parent; the view gives it its place under the Page
            // node.
            var obj = MonoBehaviour.Instantiate<GameObject>(prefab, new Vector3(0f, 0f, 0f), Quaternion.identity);
            obj.transform.localScale = new Vector3(1f, 1f, 1f);
            View.ShowPage(obj);
            // The view stores the new page in ShowPage, so the label lookups during filling find
            // this page's children.
            FillContent(obj, page);
        }

        /// <summary>
        /// Unity names instances after their prefab with a clone suffix, hence Contains. The name
        /// TutorialHouseRulePage does not contain TutorialRulePage, so the two branches never both
        /// match. The welcome prefab's name matches neither, so welcome pages get no content here.
        /// </summary>
        void FillContent(GameObject tutorial, TutorialPage page)
        {
            if (tutorial.name.Contains("TutorialHouseRulePage"))
            {
                TutorialHouseRulePage houseRulePage = page as TutorialHouseRulePage;
                View.SetTitle(houseRulePage.title);
                View.SetContent(houseRulePage.description);
                View.PlayAnimation(houseRulePage.animation);
            }
            else if (tutorial.name.Contains("TutorialRulePage"))
            {
                // Pair 1 fills the unsuffixed labels, and pairs 2 and 3 fill the labels suffixed 1
                // and 2. The as cast yields null if the page is a different subclass.
                TutorialRulePage rulePage = page as TutorialRulePage;
                View.SetTitle(rulePage.title1);
                View.SetContent(rulePage.description1);
                View.SetTitle1(rulePage.title2);
                View.SetContent1(rulePage.description2);
                View.SetTitle2(rulePage.title3);
                View.SetContent2(rulePage.description3);
                // General rule pages carry no animation name, so the fixed trigger Empty is set
                // instead.
                View.PlayAnimation("Empty");
            }
        }

    }
}
