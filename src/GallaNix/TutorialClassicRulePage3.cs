/*
 * Serializable text for the third classic rules page: a page title, then a title and description
 * pair for each of five items (skip, wild, draw2, wilddraw4, reverse), passed to SetPage3.
 */
using System;
using UIFramework;

namespace GallaNix
{
    [Serializable]
    public class TutorialClassicRulePage3 : TutorialPage
    {

        public string page_title;
        public string page_item_skip_title;
        public string page_item_skip_description;
        public string page_item_wild_title;
        public string page_item_wild_description;
        public string page_item_draw2_title;
        public string page_item_draw2_description;
        public string page_item_wilddraw4_title;
        public string page_item_wilddraw4_description;
        public string page_item_reverse_title;
        public string page_item_reverse_description;
    }
}
