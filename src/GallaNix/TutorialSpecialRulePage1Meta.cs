/*
 * ScriptableObject asset for the first special rules page; the special controller selects it by
 * type.
 */
using System;
using UnityEngine;

namespace GallaNix
{
    [Serializable]
    public class TutorialSpecialRulePage1Meta : TutorialPageMeta
    {
        public TutorialSpecialRulePage1 data;
    }
}
