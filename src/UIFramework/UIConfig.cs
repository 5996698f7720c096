/*
 * Loads the UI view table from a ViewConfigMeta asset under Resources "Meta/UI" and answers
 * lookups by view name. Each lookup scans the list linearly and returns the first entry whose name
 * matches. The lookups assume Init has already filled the list.
 */
using System.Collections.Generic;
using GallaNix;
using UnityEngine;

namespace UIFramework
{
	public class UIConfig
	{
		/// <summary>
		/// Open builds the context type name from these constants. A view named "XView" becomes
		/// "GallaNix.XContext".
		/// </summary>
		public static string PROJECT_NAMESPACE = "GallaNix.";
		public static string PROJECT_UI_VIEW_POSTFIX = "View";
		public static string PROJECT_UI_CONTEXT_POSTFIX = "Context";
		public static string PROJECT_UI_EMBEDDED_VIEW_POSTFIX = "EmbeddedView";
		public static string PROJECT_UI_EMBEDDED_CONTEXT_POSTFIX = "EmbeddedContext";

		public List<ViewData> m_viewsConfigData;

		public void Init()
		{
            // If several assets are found, only the first one returned is used. If none are found,
            // m_viewsConfigData stays null.
            ViewConfigMeta[] viewConfigMetaArray = Resources.LoadAll<ViewConfigMeta>("Meta/UI");

            if (viewConfigMetaArray.Length > 0)
            {
                // The list is copied, so CleanUp's Clear empties this copy and not the asset's own
                // list.
                m_viewsConfigData = new List<ViewData>(viewConfigMetaArray[0].ViewsConfig.ToArray());
            }
		}

		public void CleanUp()
		{
			if (null != m_viewsConfigData)
			{
				m_viewsConfigData.Clear();
				m_viewsConfigData = null;
			}
		}
			
		public string GetViewPrefabPath(eUIViewName _viewName)
		{
			int totalViewsNum = m_viewsConfigData.Count;
	
			for(int i = 0; i < totalViewsNum; ++i)
			{
				ViewData data = m_viewsConfigData[i];
	
				if(data.ViewName == _viewName)
				{
					return data.ViewPrefabPath;
				}
			}
	
			// An empty string means the view is not in the table.
			return string.Empty;
		}

		public eViewRenderCamera GetViewRenderCamera(eUIViewName _viewName)
		{
			int totalViewsNum = m_viewsConfigData.Count;
	
			for(int i = 0; i < totalViewsNum; ++i)
			{
				ViewData data = m_viewsConfigData[i];
	
				if(data.ViewName == _viewName)
				{
					return data.RenderCamera;
				}
			}
	
			return eViewRenderCamera.Unknown;
		}

		public List<EmbeddedViewData> GetEmbeddedViewsData(eUIViewName _viewName)
		{
			int totalViewsNum = m_viewsConfigData.Count;
			
			for(int i = 0; i < totalViewsNum; ++i)
			{
				ViewData data = m_viewsConfigData[i];
				
				if(data.ViewName == _viewName)
				{
					// Null stands both for an unknown view and for a view with no embedded views.
					// Otherwise the caller gets the config entry's own list.
					return (data.EmbeddedViews.Count > 0) ? data.EmbeddedViews : null;
				}
			}
			
			return null;
		}
	}
}
