/*
 * Serializable text for the first classic rules page: a title and seven descriptions, carried by
 * TutorialClassicRulePage1Meta and passed to the view's SetPage1.
 */
using System;
using UIFramework;

namespace GallaNix
{
    [Serializable]
    public class TutorialClassicRulePage1 : TutorialPage
    {
        public string page_title;
        public string page_description1;
        public string page_description2;
        public string page_description3;
        public string page_description4;
        public string page_description5;
        public string page_description6;
        public string page_description7;

    }
}
