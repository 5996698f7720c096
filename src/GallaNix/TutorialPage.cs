/*
 * Serializable page data. The base carries an index and a pageType that the controllers map to a
 * prefab, and each subclass adds the fields one kind of page shows.
 */
using System;
using UIFramework;

namespace GallaNix
{
    [Serializable]
    public class TutorialPage
    {
        public int index;
        //page type
        public TutorialPageType pageType;
    }

    [Serializable]
    public class TutorialHouseRulePage : TutorialPage
    {
        public GameSetting.eHouseRules houseRule;
        public string title;

        public string description;

        /// <summary>
        /// Name of an animator trigger; the house rules controller passes it to the menu's
        /// PlayAnimation.
        /// </summary>
        public string animation;
    }

    [Serializable]
    public class TutorialSpecialRulePage1 : TutorialPage
    {
    }

    [Serializable]
    public class TutorialSpecialRulePage2 : TutorialPage
    {
    }

    [Serializable]
    public class TutorialSpecialRulePage3 : TutorialPage
    {
    }

    [Serializable]
    public class TutorialWelcomPage : TutorialPage
    {
        public string text;

    }
    /// <summary>
    /// Three title/description pairs. The house rules controller maps pair 1 to the unsuffixed
    /// labels and pairs 2 and 3 to the labels suffixed 1 and 2.
    /// </summary>
    [Serializable]
    public class TutorialRulePage : TutorialPage
    {
        public string title1;

        public string description1;

        public string title2;

        public string description2;

        public string title3;

        public string description3;

    }

}
