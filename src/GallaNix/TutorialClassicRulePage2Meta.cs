/*
 * ScriptableObject asset wrapping one second-page data block; the classic controller selects it by
 * type.
 */
using System;
using UnityEngine;

namespace GallaNix
{
    [Serializable]
    public class TutorialClassicRulePage2Meta : TutorialPageMeta
    {
        public TutorialClassicRulePage2 data;

    }
}
