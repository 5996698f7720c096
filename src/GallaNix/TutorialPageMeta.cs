/*
 * Empty ScriptableObject base; the controllers type-test each entry of a model's meta list against
 * its subclasses to decide which pages to build.
 */
using UnityEngine;

namespace GallaNix
{
    public class TutorialPageMeta : ScriptableObject
    {
    }
}
