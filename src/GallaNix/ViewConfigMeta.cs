/*
 * Serialized asset holding the list of view configuration entries.
 */
using UnityEngine;

namespace GallaNix
{
    [System.Serializable]
    public class ViewConfigMeta : ScriptableObject
    {
        public System.Collections.Generic.List<ViewData> ViewsConfig;
    }
}
