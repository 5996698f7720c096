/*
 * Serializable description of a UI view: its enum name, prefab path, render camera and nested
 * embedded views.
 */
using System;
using System.Collections.Generic;
using UIFramework;
using UnityEngine;
namespace GallaNix
{

    [Serializable]
    public struct ViewData
    {
        public string EditorDisplayName;    // Display name in editor
        public eUIViewName ViewName;
        public string ViewPrefabPath;
        public eViewRenderCamera RenderCamera;
        /// <summary>
        /// Each entry names its own render camera, set separately from this view's camera.
        /// </summary>
        public List<EmbeddedViewData> EmbeddedViews;
    }

}
