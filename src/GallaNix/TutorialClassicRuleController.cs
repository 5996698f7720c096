/*
 * Drives a paged classic rules tutorial. On enable it turns off the option panel's colliders,
 * builds the model's page list from its meta assets, sorts it and shows page 1. Arrow clicks or
 * left/right navigation keys then step Model.currentPage and show the new page. Each page is a
 * prefab chosen by its pageType and loaded from Resources; the view parents it under its Page node
 * and fills it through its SetPage methods. The page list lives on the model, is rebuilt on every
 * enable and cleared on every disable, so OnEnable and OnDisable must stay paired.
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
    public class TutorialClassicRuleController : MonoBehaviour
    {
        public ClassicRulePopupModel Model { get; set; }

        public TutorialClassicRuleMenu View { get; set; }

        public GameObject OptionPanel;
        
        public PageTurnTipsView m_PageTurnTips;


        /// <summary>
        /// Unity runs Awake before the first OnEnable, so LoadMeta has filled the model's metas by
        /// the time OnEnable walks them. Model and view are both read from this same GameObject.
        /// </summary>
        private void Awake()
        {
            Model = gameObject.GetComponent<ClassicRulePopupModel>();

            Model.LoadMeta();

            var view = gameObject.GetComponent<TutorialClassicRuleMenu>();
            View = view;
        }

        /// <summary>
        /// Clears the built pages and drops both references; it reads Model, so it depends on Awake
        /// having found the model component.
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
            // Colliders are collected afresh on each enable, so any added under OptionPanel since
            // the last call are included.
            foreach (var objCollider in objColliders)
            {
                objCollider.enabled = false;
            }
            // UICamera.onNavigate is a static event, so this subscription outlives the component
            // unless OnDisable removes it; a missed removal would leave a hidden controller still
            // turning pages.
            UICamera.onNavigate += OnNavigate;

            // Each enable appends one page per meta of the three classic types and skips metas of
            // any other type. Because this adds rather than replaces, the Clear in OnDisable is
            // what keeps a second enable from doubling the list.
            Model.tutorialPageMetas.ForEach(p =>
            {
                if (p is TutorialClassicRulePage1Meta)
                {
                    var page = p as TutorialClassicRulePage1Meta;
                    Model.AddPage(page);
                }
                else if (p is TutorialClassicRulePage2Meta)
                {
                    var page = p as TutorialClassicRulePage2Meta;
                    Model.AddPage(page);
                }
                else if (p is TutorialClassicRulePage3Meta)
                {
                    var page = p as TutorialClassicRulePage3Meta;
                    Model.AddPage(page);
                }
            });

            // Sorting comes before the page count and ShowPage(1), so page 1 is whatever SortPage
            // leaves at index 0.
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
        /// True only when a view exists and the object is its left or right arrow; with no view it
        /// returns false instead of dereferencing null.
        /// </summary>
        public bool CheckIsClickCurrentPageArrow(GameObject _obj)
        {
            if (View != null && (View.leftArrow == _obj || View.rightArrow == _obj))
                return true;
            return false;
        }
        public void ClassicRuleInputListener(eTouchOperation _event, GameObject _targetObj)
        {
        }

        /// <summary>
        /// Keys other than the left and right arrows are ignored, and each key goes through the
        /// same guards as a click, so it turns at most one page.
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
        /// Pages are numbered from 1. The guard stops at the last page: with 3 pages and
        /// currentPage 3 nothing happens, and no help message is sent.
        /// </summary>
        public void OnRightArrowClick()
        {
            if (Model.currentPage >= Model.tutorialPages.Count)
                return;

            // The pre-increment updates the model before ShowPage reads the number, so the stored
            // page and the shown page stay in step.
            ShowPage(++Model.currentPage);

            var button = View.rightArrow.GetComponent<UIButton>();
            // This is checked after ShowPage has updated the arrow, so stepping onto the last page
            // skips the pulse. With 3 pages, 2 becomes 3, 3 < 3 is false, and the button is
            // already off.
            if (button.isEnabled)
            {
                //play arrow animation
                View.rightArrow.transform.DOComplete();
                // The DOComplete above finishes any running pulse first, so the scale captured
                // here is the resting scale and not a mid-tween one. The sequence targets the
                // transform so that the next click's DOComplete can find it. The pulse shrinks to
                // 0.4 in 0.1 s and returns in 0.1 s.
                var orgScale = View.rightArrow.transform.localScale;
                var seq = DOTween.Sequence().SetTarget(View.rightArrow.transform);
                seq.Append(View.rightArrow.transform.DOScale(new Vector3(0.4f, 0.4f, 0.4f), 0.1f));
                seq.Append(View.rightArrow.transform.DOScale(orgScale, 0.1f));
            }
			
	        // This is sent only after a page has actually turned; operation 1 marks a right turn
	        // and 0, below, a left turn.
	        PL_MessageHelpOption msgHelpOption = new PL_MessageHelpOption();
	        msgHelpOption.CurrentOperation = 1;
	        SimpleSingleton<NetworksManager>.Instance.SendData((UInt16)MessageId.ClickHelpOption, msgHelpOption);
        }

        /// <summary>
        /// Mirrors OnRightArrowClick: the guard stops at page 1, and the left arrow pulses unless
        /// the new page is page 1.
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
			
	        PL_MessageHelpOption msgHelpOption = new PL_MessageHelpOption();
	        msgHelpOption.CurrentOperation = 0;
	        SimpleSingleton<NetworksManager>.Instance.SendData((UInt16)MessageId.ClickHelpOption, msgHelpOption);
        }

        /// <summary>
        /// Takes a 1-based page number and passes pageNumber - 1 to the page tips and the model
        /// indexer. With 3 pages and pageNumber 3, the right arrow is off (3 &lt; 3), the left is
        /// on (3 &gt; 1), the tips show index 2 and Model[2] is displayed. With a single page both
        /// arrows are off.
        /// </summary>
        void ShowPage(int pageNumber)
        {
            var rightButton = View.rightArrow.GetComponent<UIButton>();
            rightButton.isEnabled = pageNumber < Model.tutorialPages.Count;

            var leftButton = View.leftArrow.GetComponent<UIButton>();
            leftButton.isEnabled = pageNumber > 1;

            m_PageTurnTips.PageNumber = pageNumber - 1;

            ShowPage(Model[pageNumber - 1]);
        }

        /// <summary>
        /// Every call loads and instantiates a fresh prefab; the view's ShowPage destroys the
        /// previous page before parenting this one.
        /// </summary>
        void ShowPage(TutorialPage page)
        {
            string pageRes = string.Empty;

            if (page.pageType == TutorialPageType.PAGE1_CLASSICRULE)
            {
                pageRes = "Prefabs/UI/MainMenu/Help&Option/TutorialClassicRulePage1";
            }
            else if (page.pageType == TutorialPageType.PAGE2_CLASSICRULE)
            {
                pageRes = "Prefabs/UI/MainMenu/Help&Option/TutorialClassicRulePage2";
            }
            else if (page.pageType == TutorialPageType.PAGE3_CLASSICRULE)
            {
                pageRes = "Prefabs/UI/MainMenu/Help&Option/TutorialClassicRulePage3";
            }

            var prefab = Resources.Load<GameObject>(pageRes);
            // The instance starts at the origin with no parent; the view sets the final parent,
            // local position, rotation and scale.
            var obj = MonoBehaviour.Instantiate<GameObject>(prefab, new Vector3(0f, 0f, 0f), Quaternion.identity);
            obj.transform.localScale = new Vector3(1f, 1f, 1f);
            View.ShowPage(obj);
            // This runs after View.ShowPage, so the view already holds the new page when it is
            // filled.
            FillContent(obj, page);
        }

        /// <summary>
        /// Unity names the instance after its prefab with a clone suffix, so Contains is used
        /// instead of equality. The as cast yields null when the page is a different subclass.
        /// </summary>
        void FillContent(GameObject tutorial, TutorialPage page)
        {
            if (tutorial.name.Contains("TutorialClassicRulePage1"))
            {
                TutorialClassicRulePage1 classicRulePage1 = page as TutorialClassicRulePage1;
                View.SetPage1(classicRulePage1);
            }
            else if (tutorial.name.Contains("TutorialClassicRulePage2"))
            {
                TutorialClassicRulePage2 classicRulePage2 = page as TutorialClassicRulePage2;
                View.SetPage2(classicRulePage2);
            }
            else if (tutorial.name.Contains("TutorialClassicRulePage3"))
            {
                TutorialClassicRulePage3 classicRulePage3 = page as TutorialClassicRulePage3;
                View.SetPage3(classicRulePage3);
            }
        }

    }
}
