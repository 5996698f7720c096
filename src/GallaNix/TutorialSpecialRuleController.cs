/*
 * Pages through the special rules tutorial. On enable it turns off the option panel's colliders,
 * listens for navigation keys, builds pages from the three special page meta types, sorts them and
 * shows page 1. Arrow clicks or left/right keys step Model.currentPage, and each turn loads the
 * prefab for the page's pageType and hands it to the view. Help messages go out from
 * HouesRuleInputListener on each arrow click, not from the turn handlers.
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
    public class TutorialSpecialRuleController : MonoBehaviour
    {
        public SpecialRulePopupModel Model { get; set; }

        public TutorialSpecialRuleMenu View { get; set; }

        public GameObject OptionPanel;
        
        public PageTurnTipsView m_PageTurnTips;


        /// <summary>
        /// Awake precedes the first OnEnable, so LoadMeta has run before pages are built from the
        /// metas.
        /// </summary>
        private void Awake()
        {
            Model = gameObject.GetComponent<SpecialRulePopupModel>();

            Model.LoadMeta();

            var view = gameObject.GetComponent<TutorialSpecialRuleMenu>();
            View = view;
        }

        /// <summary>
        /// Clears the page list and releases the references; it relies on Model having been set in
        /// Awake.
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
            // Colliders under OptionPanel stay off while this tutorial is enabled and are switched
            // back on in OnDisable.
            foreach (var objCollider in objColliders)
            {
                objCollider.enabled = false;
            }
            // The static navigate event holds this handler until OnDisable removes it, so enable
            // and disable must stay paired.
            UICamera.onNavigate += OnNavigate;

            // Only the three special page meta types become pages, and other metas are skipped.
            // Because pages are appended, OnDisable's Clear prevents a re-enable from duplicating
            // them.
            Model.tutorialPageMetas.ForEach(p =>
            {
                if (p is TutorialSpecialRulePage1Meta)
                {
                    var page = p as TutorialSpecialRulePage1Meta;
                    Model.AddPage(page);
                }
                else if (p is TutorialSpecialRulePage2Meta)
                {
                    var page = p as TutorialSpecialRulePage2Meta;
                    Model.AddPage(page);
                }
                else if (p is TutorialSpecialRulePage3Meta)
                {
                    var page = p as TutorialSpecialRulePage3Meta;
                    Model.AddPage(page);
                }
            });

            // SortPage runs before the count and ShowPage(1), so page 1 is the sorted element at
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
        /// Returns false when there is no view, and true only for its left or right arrow.
        /// </summary>
        public bool CheckIsClickCurrentPageArrow(GameObject _obj)
        {
            if (View != null && (View.leftArrow == _obj || View.rightArrow == _obj))
                return true;
            return false;
        }
        /// <summary>
        /// Each click on an arrow sends a help message, 0 for left and 1 for right, whether or not
        /// a page turns; other events and targets send nothing.
        /// </summary>
        public void HouesRuleInputListener(eTouchOperation _event, GameObject _targetObj)
        {
            if (_event == eTouchOperation.Click)
            {
                if (_targetObj == View.leftArrow)
                {
                    PL_MessageHelpOption msgHelpOption = new PL_MessageHelpOption();
                    msgHelpOption.CurrentOperation = 0;
                    SimpleSingleton<NetworksManager>.Instance.SendData(
                        (UInt16)MessageId.ClickHelpOption, msgHelpOption);
                }
                else if (_targetObj == View.rightArrow)
                {
                    PL_MessageHelpOption msgHelpOption = new PL_MessageHelpOption();
                    msgHelpOption.CurrentOperation = 1;
                    SimpleSingleton<NetworksManager>.Instance.SendData(
                        (UInt16)MessageId.ClickHelpOption, msgHelpOption);
                }
            }
        }

        /// <summary>
        /// Only the right and left arrow keys act, and they reuse the click handlers with their
        /// guards.
        /// </summary>
        private void OnNavigate(GameObject go, KeyCode key)
        {
            if (key == KeyCode.RightArrow)
            {
                OnRightArrowClick();
            }
            if (key == KeyCode.LeftArrow)
            {
                OnLeftArrowClick();
            }
        }

        /// <summary>
        /// The guard at the last page makes further right turns no-ops; pages are numbered from 1.
        /// </summary>
        public void OnRightArrowClick()
        {
            if (Model.currentPage >= Model.tutorialPages.Count)
                return;

            // Pre-increment stores the new page number before ShowPage reads it.
            ShowPage(++Model.currentPage);

            var button = View.rightArrow.GetComponent<UIButton>();
            // ShowPage has already updated this arrow, so arriving at the last page skips the
            // pulse. With 3 pages, moving from 2 to 3 leaves the right arrow disabled.
            if (button.isEnabled)
            {
                //play arrow animation
                View.rightArrow.transform.DOComplete();
                // The DOComplete above ends any pulse in progress, so the resting scale is
                // captured. The arrow shrinks to 0.4 in 0.1 s and returns in 0.1 s.
                var orgScale = View.rightArrow.transform.localScale;
                var seq = DOTween.Sequence().SetTarget(View.rightArrow.transform);
                seq.Append(View.rightArrow.transform.DOScale(new Vector3(0.4f, 0.4f, 0.4f), 0.1f));
                seq.Append(View.rightArrow.transform.DOScale(orgScale, 0.1f));
            }
        }

        /// <summary>
        /// Mirror of the right-arrow handler: it stops at page 1, and a turn onto page 1 skips the
        /// pulse.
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
        /// Both arrows start enabled and are then turned off at the ends. With 2 pages, page 1
        /// shows only the right arrow and page 2 only the left.
        /// </summary>
        private void ShowPage(int pageNumber)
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

            // The 1-based page number becomes the 0-based index used by the tips view and the
            // model indexer.
            m_PageTurnTips.PageNumber = pageNumber - 1;

            ShowPage(Model[pageNumber - 1]);
        }

        /// <summary>
        /// Maps the three special pageType values to their prefabs and instantiates a fresh copy on
        /// each turn.
        /// </summary>
        private void ShowPage(TutorialPage page)
        {
            string pageRes = string.Empty;

            if (page.pageType == TutorialPageType.PAGE1_SPECIAL)
            {
                pageRes = "Prefabs/UI/MainMenu/Help&Option/TutorialSpecialRulePage1";
            }
            else if (page.pageType == TutorialPageType.PAGE2_SPECIAL)
            {
                pageRes = "Prefabs/UI/MainMenu/Help&Option/TutorialSpecialRulePage2";
            }
            else if (page.pageType == TutorialPageType.PAGE3_SPECIAL)
            {
                pageRes = "Prefabs/UI/MainMenu/Help&Option/TutorialSpecialRulePage3";
            }

            var prefab = Resources.Load<GameObject>(pageRes);
            // Created at the origin and unparented; View.ShowPage places it under the Page node.
            var obj = MonoBehaviour.Instantiate<GameObject>(prefab, new Vector3(0f, 0f, 0f), Quaternion.identity);
            obj.transform.localScale = new Vector3(1f, 1f, 1f);
            View.ShowPage(obj);
            // Runs after the view has stored the new page.
            FillContent(obj, page);
        }

        private void FillContent(GameObject tutorial, TutorialPage page)
        {
        }

    }
}
