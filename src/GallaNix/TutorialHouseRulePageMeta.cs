/*
 * ScriptableObject asset wrapping one house rule page's data; the house rules controller turns it
 * into a page.
 */
using System;
using UnityEngine;

namespace GallaNix
{
    [Serializable]
    public class TutorialHouseRulePageMeta : TutorialPageMeta
    {
        public TutorialHouseRulePage data;

    }
}
