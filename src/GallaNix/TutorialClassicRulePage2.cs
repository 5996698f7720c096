/*
 * Serializable text for the second classic rules page: one title and four descriptions, passed to
 * the view's SetPage2.
 */
using System;
using UIFramework;

namespace GallaNix
{
    [Serializable]
    public class TutorialClassicRulePage2 : TutorialPage
    {
        public string page_title;
        public string page_description1;
        public string page_description2;
        public string page_description3;
        public string page_description4;

    }
}
