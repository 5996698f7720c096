/*
 * Serializable page-meta wrappers that carry the data for special-rule tutorial pages 2 and 3.
 */
using System;

namespace GallaNix
{
    [Serializable]
    public class TutorialSpecialRulePage2Meta : TutorialPageMeta
    {
        public TutorialSpecialRulePage2 data;
    }

    [Serializable]
    public class TutorialSpecialRulePage3Meta : TutorialPageMeta
    {
        public TutorialSpecialRulePage3 data;
    }
}
