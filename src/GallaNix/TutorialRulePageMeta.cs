/*
 * ScriptableObject asset wrapping one general rule page's data; the house rules controller turns
 * it into a page.
 */
using System;
using UnityEngine;

namespace GallaNix
{
    [Serializable]
    public class TutorialRulePageMeta : TutorialPageMeta
    {
        public TutorialRulePage data;
    }
}
