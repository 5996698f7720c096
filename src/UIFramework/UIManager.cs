/*
 * Opens and closes UI views and keeps two structures in step: a map from view name to context for
 * lookup, and a stack of opened contexts that decides which one receives input. Awake loads the
 * config, registers every prefab path with PreloadSystem and sets UIRoot scaling. Open builds a
 * context type from the view name, instantiates its prefab and pushes it onto the stack. Close
 * removes the context from both structures, gives input back to the new top and hides the UI
 * camera once nothing is open.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Valdemex.Util;
using GallaNix;

namespace UIFramework
{
    public class UIManager : MonoBehaviour
	{
		private const string ClassNameTag = "UIManager";
        private const int ManualScreenWidth = 1920;
        private const int ManualScreenHeight = 1080;

        public Camera UICamera;
		
		/// <summary>
		/// UI相板的配置实例
		/// </summary>
		private UIConfig m_uiConfigInstance;
		
		/// <summary>
		/// 热存的View Prefab的名称与View实例的Map
		/// </summary>
		private Dictionary<eUIViewName, BaseContext> m_viewName2ContextMap;
		/// <summary>
		/// 当前所有打开面板的Stack
		/// </summary>
		private Stack<BaseContext> m_currentAllOpenedViews;
		
		#region Singleton
		protected static UIManager _instance;
		public static UIManager Instance
		{
			get{ return _instance; }
		}
		#endregion Singleton
		
		#region Unity MonoBehaviour Functions
		protected void Awake()
		{
			// The newest Awake becomes Instance, and OnDestroy resets it to null.
			_instance = this;
			
			Initialize();
		}
		
		private void OnDestroy()
		{
			if(null != m_uiConfigInstance)
			{
				m_uiConfigInstance.CleanUp();
				m_uiConfigInstance = null;
			}
			
			if(null != m_viewName2ContextMap)
			{
				m_viewName2ContextMap.Clear();
				m_viewName2ContextMap = null;
			}
			
			if(null != m_currentAllOpenedViews)
			{
				// Stack enumeration runs from the top, so views close newest first.
				foreach(BaseContext context in m_currentAllOpenedViews)
				{
					context.Close();
				}
				m_currentAllOpenedViews.Clear();
				m_currentAllOpenedViews = null;
			}
			
			_instance = null;
		}
		#endregion Unity MonoBehaviour Functions
		
		#region Private Functions
		/// <summary>
		/// 初始化UIManager
		/// </summary>
		private void Initialize()
		{
			//初始化成员变量
			m_viewName2ContextMap = new Dictionary<eUIViewName, BaseContext>();
			m_currentAllOpenedViews = new Stack<BaseContext>();
		
			m_uiConfigInstance = new UIConfig();
			m_uiConfigInstance.Init();

            //Register All View's Prefab to PreloadSystem
            int totaleViewNum = m_uiConfigInstance.m_viewsConfigData.Count;

            for (int i = 0; i < totaleViewNum; ++i)
            {
                ViewData viewData = m_uiConfigInstance.m_viewsConfigData[i];

                if (!string.IsNullOrEmpty(viewData.ViewPrefabPath))
                {
                    SimpleSingleton<PreloadSystem>.Instance.RegisterWithFullUrl(viewData.ViewPrefabPath);
                }

                if (viewData.EmbeddedViews != null && viewData.EmbeddedViews.Count > 0)
                {
                    for (int j = 0; j < viewData.EmbeddedViews.Count; j++)
                    {
                        if (!string.IsNullOrEmpty(viewData.EmbeddedViews[j].EmbeddedViewPrefabPath))
                        {
                            SimpleSingleton<PreloadSystem>.Instance.RegisterWithFullUrl(viewData.EmbeddedViews[j].EmbeddedViewPrefabPath);
                        }
                    }
                }
            }

            //Register all common btn
            SimpleSingleton<PreloadSystem>.Instance.RegisterWithFullUrl("Prefabs/UI/MainMenu/MainMenuCommonBtn");


            // A UIRoot component must be on this object. It scales against a 1920×1080 reference,
            // fitting both width and height.
            UIRoot uiRoot = this.transform.GetComponent<UIRoot>();
            uiRoot.scalingStyle = UIRoot.Scaling.ConstrainedOnMobiles;
            uiRoot.manualWidth = ManualScreenWidth;
            uiRoot.manualHeight = ManualScreenHeight;
            uiRoot.fitWidth = true;
            uiRoot.fitHeight = true;
        }

		/// <summary>
		/// 打开一个视图窗口
		/// <param name="_name">要打开的视图窗口的名称</param>
		/// </summary>
		public BaseContext OpenPage(eUIViewName _name, Action<eUIViewName> _endOpenHandler = null, Action<eUIViewName> _endCloseHandler = null)
		{
			BaseContext result = Open(_name, _endOpenHandler, _endCloseHandler);

			return result;
		}
		
		/// <summary>
		/// 关闭一个视图窗口
		/// <param name="_name">要关闭的视图窗口的名称</param>
		/// </summary>
		public void ClosePage(eUIViewName _name)
		{
			Close(_name);
		}
		
		/// <summary>
		/// 根据ViewName获取对应的Context
		/// </summary>
		public BaseContext GetViewContextByViewName(eUIViewName _name)
		{
			BaseContext result = null;

			if (null != m_viewName2ContextMap && m_viewName2ContextMap.ContainsKey(_name))
			{
				result = m_viewName2ContextMap[_name];
			}

			//if can't find context from root views, try to find it from inner embedded views
			if (result == null && null!=m_viewName2ContextMap)
			{
				foreach(KeyValuePair<eUIViewName, BaseContext> pair in m_viewName2ContextMap)
				{
					if (pair.Value.AllembeddedViewsContext != null && pair.Value.AllembeddedViewsContext.ContainsKey(_name))
					{
						result = pair.Value.AllembeddedViewsContext[_name];
						break;
					}
				}
			}
			
			return result;
		}

		public int GetCurrentTopDepth()
		{
			// Returns -1 when nothing is open. With three views open it returns 2, which is the
			// depth Open gave the newest view.
			int depth = m_currentAllOpenedViews.Count - 1;
			return depth;
		}

		public BaseContext GetTopViewContext()
		{
			// Stack.Peek throws when the stack is empty, so at least one view must be open.
			return m_currentAllOpenedViews.Peek();
		}
		#endregion Private Functions
		
		#region Interal Open UI Page Logic
		/// <summary>
		/// 打开一个全屏UI面板
		/// </summary>
		protected BaseContext Open(eUIViewName _name, Action<eUIViewName> _endOpenHandler, Action<eUIViewName> _endCloseHandler)
		{
			// A view that is already open is returned as is, and the handlers passed in are
			// ignored.
			if(!m_viewName2ContextMap.ContainsKey(_name))
			{
				// For example, ShopView becomes ShopContext. Replace changes every occurrence, so
				// a name containing "View" twice changes in both places.
				string contextName = _name.ToString().Replace(UIConfig.PROJECT_UI_VIEW_POSTFIX, UIConfig.PROJECT_UI_CONTEXT_POSTFIX);
				// Type.GetType with a namespace-qualified name and no assembly part searches only
				// the calling assembly and mscorlib. Null here makes Open return null.
				System.Type viewContextClassType = System.Type.GetType(UIConfig.PROJECT_NAMESPACE + contextName);
				if(null == viewContextClassType)
				{
					return null;
				}
				
				// The depth is the count before the push, so it equals the view's index in the
				// stack.
				int depth = m_currentAllOpenedViews.Count;
				BaseContext context = createView(_name, viewContextClassType, depth, _endOpenHandler, _endCloseHandler);

				// A failed createView adds nothing to the map or the stack.
				if(null != context)
				{
					context.OnCloseSelf += OnCloseMeHandler;
					context.Open();
	
					m_viewName2ContextMap.Add(_name, context);
	
					addViewToCurrentOpenedViews(context);
	
					if (isHaveOpenedUIView() && !UICamera.gameObject.activeSelf)
					{
						UICamera.transform.gameObject.SetActive(true);
                    }
				}
	
				return context;
			}

			return m_viewName2ContextMap[_name];
		}
		
		/// <summary>
		/// 创建Context和View
		/// </summary>
		protected BaseContext createView(eUIViewName _name, System.Type _className, int _depth, Action<eUIViewName> _endOpenHandler = null, Action<eUIViewName> _endCloseHandler = null)
		{
			BaseContext result = null;
			
			try 
			{
				//需要先将View的Prefab加进来
				string viewPrefabPath = m_uiConfigInstance.GetViewPrefabPath(_name);
				GameObject viewPrefab = SimpleSingleton<PreloadSystem>.Instance.GetPrefab(viewPrefabPath);
				
				if(null != viewPrefab)
				{
					// A child named "Views" must exist to serve as the parent. The transform is
					// reset afterwards so the prefab's own offsets do not carry over.
					GameObject viewGO = GameObject.Instantiate(viewPrefab);
					viewGO.transform.SetParent(this.transform.Find("Views"));

					// reset to (0,0,0)
					viewGO.transform.localPosition = Vector3.zero;
					viewGO.transform.localRotation = Quaternion.Euler(Vector3.zero);
					viewGO.transform.localScale = Vector3.one;

					eViewRenderCamera renderCamera = m_uiConfigInstance.GetViewRenderCamera(_name);
					List<EmbeddedViewData> embeddedViewsMetaData = m_uiConfigInstance.GetEmbeddedViewsData(_name);
					
					result = (BaseContext)Activator.CreateInstance(_className);		
					result.InitContext(_name, viewGO, _depth, renderCamera, embeddedViewsMetaData, _endOpenHandler, _endCloseHandler);
				}
			}
			catch(Exception _e)
			{
				Debug.LogError(_e.Message + "\n" + _e.StackTrace);
				return null;
			}
			
			return result;
		}

		private void addViewToCurrentOpenedViews(BaseContext _viewContext)
		{
			if (null != _viewContext)
			{
				if (isHaveOpenedUIView())
				{
					BaseContext currentOpenedViewContext = getTopUIViewContext();

					// The previous top loses input before the new view is pushed. The call after
					// the push then gives input to the new top.
					currentOpenedViewContext.ToggleInput(false);
				}

				m_currentAllOpenedViews.Push(_viewContext);

				updateUIViewTopInput();
			}
		}

		protected bool isHaveOpenedUIView()
		{
			return (0 < m_currentAllOpenedViews.Count);
		}

		protected virtual bool isShowUICamera()
		{
			return isHaveOpenedUIView(); 
		}

		private BaseContext getTopUIViewContext()
		{
			return m_currentAllOpenedViews.Peek();
		}

		protected void updateUIViewTopInput()
		{
			if (isHaveOpenedUIView())
			{
				BaseContext context = getTopUIViewContext();

				// Subclasses can override getUIIsCanInput to keep the top view's input off.
				if(null != context && getUIIsCanInput())
				{
					context.ToggleInput(true);
				}
				else
				{
					context.ToggleInput(false);
				}
			}
		}

		protected void updateUICameraActive()
		{
			if(isShowUICamera() && !UICamera.gameObject.activeSelf) 
			{
				UICamera.transform.gameObject.SetActive(true);
			}
			else if(!isShowUICamera() && UICamera.gameObject.activeSelf)
			{
				UICamera.transform.gameObject.SetActive(false);
			}
		}

		protected virtual bool getUIIsCanInput()
		{
			return true;
		}
		#endregion Interal Open UI Page Logic
		
		#region Interal Close UI Page Logic
		private void Close(eUIViewName _name)
		{
			if(m_viewName2ContextMap.ContainsKey(_name))
			{
				BaseContext context = m_viewName2ContextMap[_name];
				// Unsubscribing first keeps a later OnCloseSelf from this context from calling
				// back into a removed entry.
				context.OnCloseSelf -= OnCloseMeHandler;
				m_viewName2ContextMap.Remove(_name);
				
				if(0 < m_currentAllOpenedViews.Count)
				{
					BaseContext topContext = m_currentAllOpenedViews.Peek();
					
					if(topContext == context)
					{
						m_currentAllOpenedViews.Pop();
						
						if(0 < m_currentAllOpenedViews.Count)
						{
							BaseContext lastContext = m_currentAllOpenedViews.Peek();
							// After popping, the view underneath becomes the top and gets input
							// back.
							lastContext.ToggleInput(true);
						}
						else
						{
							updateUICameraActive();
						}
					}
					else
					{
						// ToArray lists the stack top first, so pushing from the last index
						// rebuilds it bottom-up without the closed view. Example: A,B,C with C on
						// top, closing B, becomes A,C, with the top and its input unchanged.
						BaseContext[] remaining = m_currentAllOpenedViews.ToArray();
						m_currentAllOpenedViews.Clear();
						for(int i = remaining.Length - 1; i >= 0; --i)
						{
							if(remaining[i] != context)
							{
								m_currentAllOpenedViews.Push(remaining[i]);
							}
						}
					}
				}
				else
				{
					updateUICameraActive();
				}
				
				if(null != context)
				{
					// The context is closed last, after both structures have dropped it.
					context.Close();
				}
			}
		}

		private void OnCloseMeHandler(eUIViewName _closeViewName, eUIViewName _openViewNameAfterClose)
		{	
			ClosePage(_closeViewName);
			// None means nothing should open after the close.
			if(_openViewNameAfterClose != eUIViewName.None)
				OpenPage(_openViewNameAfterClose);
		}
		#endregion Interal Close UI Page Logic
	}
}
