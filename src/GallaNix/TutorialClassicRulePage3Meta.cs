/*
 * ScriptableObject asset wrapping one third-page data block; the classic controller selects it by
 * type.
 */
using System;
using UnityEngine;

namespace GallaNix
{
    [Serializable]
    public class TutorialClassicRulePage3Meta : TutorialPageMeta
    {
        public TutorialClassicRulePage3 data;

    }
}
