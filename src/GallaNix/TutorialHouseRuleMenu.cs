/*
 * View for the house rules tutorial. It swaps the shown page prefab under its Page child, keeps
 * that page in tutorialPage, and writes strings into the page's labels by child name. Every setter
 * looks up a direct child of the current page, so ShowPage must run before any setter, and the
 * prefab needs each named child with a UILabel.
 */
using UnityEngine;
using UIFramework;
using DG.Tweening;
using Valdemex;

namespace GallaNix
{
    public class TutorialHouseRuleMenu : MonoBehaviour
    {
        public GameObject tutorialPage;
        public GameObject leftArrow;
        public GameObject rightArrow;

        private void OnEnable()
        {

        }
        //set title
        public void SetTitle(string _title)
        {
            // Transform.Find with a plain name searches direct children only; if the child is
            // missing, Find returns null and .gameObject throws.
            var title = tutorialPage.transform.Find("LabelTitle").gameObject;

            title.GetComponent<UILabel>().text = _title;
        }

        //Set content
        public void SetContent(string _content)
        {
            var content = tutorialPage.transform.Find("LabelContent").gameObject;

            content.GetComponent<UILabel>().text = _content;
        }

        /// <summary>
        /// Second title/content pair, in LabelTitle1 and LabelContent1; the controller puts a rule
        /// page's title2 and description2 here.
        /// </summary>
        public void SetTitle1(string _title)
        {
            var title = tutorialPage.transform.Find("LabelTitle1").gameObject;

            title.GetComponent<UILabel>().text = _title;
        }

        //Set content
        public void SetContent1(string _content)
        {
            var content = tutorialPage.transform.Find("LabelContent1").gameObject;

            content.GetComponent<UILabel>().text = _content;
        }

        /// <summary>
        /// Third pair, in LabelTitle2 and LabelContent2; the controller puts a rule page's title3
        /// and description3 here.
        /// </summary>
        public void SetTitle2(string _title)
        {
            var title = tutorialPage.transform.Find("LabelTitle2").gameObject;

            title.GetComponent<UILabel>().text = _title;
        }

        //Set content
        public void SetContent2(string _content)
        {
            var content = tutorialPage.transform.Find("LabelContent2").gameObject;

            content.GetComponent<UILabel>().text = _content;
        }

        //play Animation
        public void PlayAnimation(string animation)
        {
            // Uses the first Animator found in this menu's hierarchy, the menu itself included.
            // Unscaled time lets the triggered state play while Time.timeScale is 0. The string is
            // a trigger name, such as a house rule page's animation field or Empty.
            var animator = GetComponentInChildren<Animator>();
            animator.updateMode = AnimatorUpdateMode.UnscaledTime;
            animator.SetTrigger(animation);
        }

        /// <summary>
        /// Destroys the previous page under the Page child, so only one page exists there. Setting
        /// transform.parent keeps the world pose, so local position, rotation and scale are reset
        /// to a fixed offset afterwards.
        /// </summary>
        public void ShowPage(GameObject tutorial)
        {
            var page = transform.Find("Page");
            NGUITools.DestroyChildren(page);

            tutorial.transform.parent = page;
            tutorial.transform.localPosition = new Vector3(-266, 150, 0f);
            tutorial.transform.localRotation = Quaternion.identity;
            tutorial.transform.localScale = new Vector3(1f, 1f, 1f);
            Misc.SetLayerRecursively(tutorial, page.gameObject.layer);

            // Kept so that the label setters and the controller's filling step target the page
            // just shown.
            tutorialPage = tutorial;
        }
    }
}
