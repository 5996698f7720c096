/*
 * View for the classic rules tutorial. It holds the two arrow objects that the controller tests
 * and animates, and it swaps the displayed page prefab under its Page child, keeping the current
 * one in tutorialPage.
 */
using System;
using UnityEngine;
using UIFramework;
using DG.Tweening;
using Valdemex;

namespace GallaNix
{
    public class TutorialClassicRuleMenu : MonoBehaviour
    {
        public GameObject tutorialPage;
        public GameObject leftArrow;
        public GameObject rightArrow;

        private void OnEnable()
        {

        }
        //set Page1
        public void SetPage1(TutorialPage page)
        {
        }

        //Set Page2
        public void SetPage2(TutorialPage page)
        {
        }

        //Set Page3
        public void SetPage3(TutorialPage page)
        {
        }

        /// <summary>
        /// Turns each two-character backslash-n sequence in the text into a real newline.
        /// </summary>
        private string formateText(string _value)
        {
            return _value.Replace("\\n", "\n");
        }

        /// <summary>
        /// Destroys whatever was under the Page child before adding the new page, so only one page
        /// is shown at a time. Setting transform.parent keeps the world pose, so local position,
        /// rotation and scale are reset afterwards to a fixed offset inside Page.
        /// </summary>
        public void ShowPage(GameObject tutorial)
        {
            var page = transform.Find("Page");
            NGUITools.DestroyChildren(page);

            tutorial.transform.parent = page;
            tutorial.transform.localPosition = new Vector3(-298, 132, 0f);
            tutorial.transform.localRotation = Quaternion.identity;
            tutorial.transform.localScale = new Vector3(1f, 1f, 1f);
            Misc.SetLayerRecursively(tutorial, page.gameObject.layer);

            tutorialPage = tutorial;
        }
    }
}
