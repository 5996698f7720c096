/*
 * Serializable record for a view embedded in a parent view; ViewData holds a list of these.
 */
using System;
using UIFramework;
using UnityEngine;
namespace GallaNix
{
    [Serializable]
    public struct EmbeddedViewData
    {
        public string EditorDisplayName;
        public UIFramework.eUIViewName EmbeddedViewName;
        /// <summary>
        /// A plain string; nothing here checks that it names an existing prefab.
        /// </summary>
        public string EmbeddedViewPrefabPath;
        public eViewRenderCamera RenderCamera;
    }
}
