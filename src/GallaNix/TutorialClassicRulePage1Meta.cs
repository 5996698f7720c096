/*
 * ScriptableObject asset wrapping one first-page data block; the classic controller selects it by
 * type.
 */
using System;
using UnityEngine;

namespace GallaNix
{
    [Serializable]
    public class TutorialClassicRulePage1Meta : TutorialPageMeta
    {
        public TutorialClassicRulePage1 data;

    }
}
