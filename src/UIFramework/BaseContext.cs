/*
 * Ties a view GameObject to a context object that drives its open and close lifecycle and that of
 * its embedded child views. InitContext binds the view's IView to this context and builds one
 * child context per embedded entry by reflection. Children report back through OnAfterOpenHandler
 * and OnAfterCloseHandler, and the parent's completion callback fires once every child has
 * reported, or straight from its own view when there are none. Open activates the view and then
 * opens children; Close closes children, raises OnCloseContext, then closes and destroys the view.
 * Events and completion callbacks are set to null after firing, so a second trigger does nothing
 * unless they are set again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GallaNix;

namespace UIFramework
{
    public class BaseContext : IComparable<BaseContext>
    {
        /// <summary>
        /// Raised only by CloseMe, with this view's name and a view to open afterwards, None by
        /// default.
        /// </summary>
        public delegate void CloseSelf(eUIViewName _closeViewName, eUIViewName _openViewNameAfterClose);
        public event CloseSelf OnCloseSelf;

        public delegate void CloseContext(BaseContext _context);
        /// <summary>
        /// Raised in DoClose after children are closed and before the view is destroyed;
        /// ChildrenPopupManager uses it to drop closed popups.
        /// </summary>
        public event CloseContext OnCloseContext;

        private const string ClassNameTag = "BaseContext";
        public eUIViewName ViewName { get; private set; }

        public GameObject ViewObject { get; private set; }

        /// <summary>
        /// Null until CreateEmbeddedViews gets a non-empty list and null again after Close, so
        /// AllembeddedViewsContext may return null.
        /// </summary>
        protected Dictionary<eUIViewName, BaseContext> m_embeddedViewsContext;
        public Dictionary<eUIViewName, BaseContext> AllembeddedViewsContext
        {
            get
            {
                return m_embeddedViewsContext;
            }
        }

        #region // method: >>>
        public BaseContext() { }

        public virtual string ToString()
        {
            return string.Format("[UIDefines: ViewName={0}]", ViewName.ToString());
        }

        /// <summary>
        /// Gives no ordering: 0 only when both view name and view object match, 1 in every other
        /// case including null.
        /// </summary>
        public virtual int CompareTo(BaseContext _anotherContext)
        {
            if (_anotherContext == null)
            {
                return 1;
            }

            if (_anotherContext.ViewName == ViewName && _anotherContext.ViewObject == ViewObject)
            {
                return 0;
            }

            return 1;
        }

        /// <summary>
        /// The view receives this context's private open and close handlers, so its OpenView and
        /// CloseView feed the completion counting. OnTouched goes in as the press handler, so
        /// subclass overrides receive touches. Assigning BingdingContext triggers the view's
        /// property binding.
        /// </summary>
        public virtual void InitContext(eUIViewName _viewName, GameObject _viewIns, int _depth, eViewRenderCamera _renderCamera
            , List<GallaNix.EmbeddedViewData> _embeddedViews, Action<eUIViewName> _endOpenHandler, Action<eUIViewName> _endCloseHandler)
        {
            this.ViewName = _viewName;
            this.ViewObject = _viewIns;

            m_onAllViewsFinishOpen = _endOpenHandler;
            m_onAllViewsFinishClose = _endCloseHandler;

            if (ViewObject != null)
            {
                IView _viewInterface = this.ViewObject.transform.GetComponent<IView>();
                if (_viewInterface != null)
                {
                    _viewInterface.InitView(_viewName, _depth, _renderCamera, OnAfterOpenHandler, OnAfterCloseHandler, OnTouched);
                    _viewInterface.BingdingContext = this;
                }
            }

            // Children get the same depth and are parented under _viewIns.
            CreateEmbeddedViews(_embeddedViews, _viewIns, _depth);
        }

        /// <summary>
        /// DoOpen and DoClose are private, so an override that skips the base call leaves the view
        /// and its children unopened or unclosed.
        /// </summary>
        public virtual void Open()
        {
            DoOpen();
        }

        public virtual void Close()
        {
            DoClose();
        }

        public virtual void ShowView()
        {
            // Unlike ToggleInput, this has no null check: ViewObject must exist, so calling it
            // after Close throws.
            IView _viewInterface = this.ViewObject.transform.GetComponent<IView>();
            if (_viewInterface != null)
            {
                _viewInterface.OnShow();
            }
        }
        public virtual void HideView()
        {
            IView _viewInterface = this.ViewObject.transform.GetComponent<IView>();
            if (_viewInterface != null)
            {
                _viewInterface.OnHide();
            }
        }

        /// <summary>
        /// Reflects activeSelf only: a view hidden by HideView counts as not opened, and a closed
        /// context returns false because ViewObject is null.
        /// </summary>
        public virtual bool IsOpened()
        {
            if (ViewObject == null)
            {
                return false;
            }

            return ViewObject.activeSelf;
        }

        /// <summary>
        /// Closes nothing itself; it notifies subscribers once and then removes all of them.
        /// </summary>
        protected virtual void CloseMe(eUIViewName _openViewNameAfterClose = eUIViewName.None)
        {
            if (OnCloseSelf != null)
            {
                OnCloseSelf(ViewName, _openViewNameAfterClose);
                OnCloseSelf = null;
            }
        }

        /// <summary>
        /// 控件按钮被点击之后，触发回调返回操作
        /// </summary>
        public virtual void OnTouched(eTouchOperation _operation, GameObject _touchedObject)
        {
        }

        /// <summary>
        /// Reaches this view and its direct embedded children only; the children's own colliders
        /// are toggled through their IView, not through their ToggleInput.
        /// </summary>
        public void ToggleInput(bool _isEnable)
        {
            if (null != ViewObject)
            {
                IView _viewInterface = this.ViewObject.transform.GetComponent<IView>();
                if (_viewInterface != null)
                {
                    _viewInterface.ToggleBoxColliders(_isEnable);
                }
            }

            if (m_embeddedViewsContext != null && m_embeddedViewsContext.Count > 0)
            {
                foreach (KeyValuePair<eUIViewName, BaseContext> pair in m_embeddedViewsContext)
                {
                    if (null != pair.Value.ViewObject && null != pair.Value.ViewObject.transform)
                    {
                        IView _viewInterface = pair.Value.ViewObject.transform.GetComponent<IView>();
                        if (_viewInterface != null)
                        {
                            _viewInterface.ToggleBoxColliders(_isEnable);
                        }
                    }
                }
            }
        }
        #endregion // method: <<<

        #region // private method >>>
        /// <summary>
        /// Completion callbacks from InitContext; each is nulled after its first call.
        /// </summary>
        private Action<eUIViewName> m_onAllViewsFinishOpen;
        private Action<eUIViewName> m_onAllViewsFinishClose;

        /// <summary>
        /// Names of children that have reported; created in CreateEmbeddedViews and set to null
        /// once all have reported.
        /// </summary>
        private List<eUIViewName> m_hasFinishOpenViews;
        private List<eUIViewName> m_hasFinishCloseViews;
        /// <summary>
        /// With children, only their names count: duplicates are ignored, and so is this context's
        /// own view name. The callback receives the name of the last child to report. Without
        /// children, the first report, normally from this view, fires the callback.
        /// </summary>
        private void OnAfterOpenHandler(eUIViewName _viewName)
        {
            if (m_embeddedViewsContext != null && m_embeddedViewsContext.Count > 0)
            {
                if (m_embeddedViewsContext.ContainsKey(_viewName))
                {
                    if (!m_hasFinishOpenViews.Contains(_viewName))
                    {
                        m_hasFinishOpenViews.Add(_viewName);
                    }

                    // E.g. with two children, the first report gives 1 of 2 and waits; the second
                    // gives 2 of 2 and fires.
                    if (m_hasFinishOpenViews.Count == m_embeddedViewsContext.Count)
                    {// all embedded views invoked "OnAfterOpenHandler"
                        if (m_onAllViewsFinishOpen != null)
                        {
                            m_onAllViewsFinishOpen(_viewName);
                            m_onAllViewsFinishOpen = null;
                        }
                        
                        m_hasFinishOpenViews.Clear();
                        m_hasFinishOpenViews = null;
                    }
                }
            }
            else
            {
                if (m_onAllViewsFinishOpen != null)
                {
                    m_onAllViewsFinishOpen(_viewName);
                    m_onAllViewsFinishOpen = null;
                }
            }
        }

        /// <summary>
        /// Mirrors OnAfterOpenHandler for close reports.
        /// </summary>
        private void OnAfterCloseHandler(eUIViewName _viewName)
        {
            if (m_embeddedViewsContext != null && m_embeddedViewsContext.Count > 0)
            {
                if (m_embeddedViewsContext.ContainsKey(_viewName))
                {
                    if (!m_hasFinishCloseViews.Contains(_viewName))
                    {
                        m_hasFinishCloseViews.Add(_viewName);
                    }

                    if (m_hasFinishCloseViews.Count == m_embeddedViewsContext.Count)
                    {// all embedded views invoked "OnAfterCloseHandler"
                        if (m_onAllViewsFinishClose != null)
                        {
                            m_onAllViewsFinishClose(_viewName);
                            m_onAllViewsFinishClose = null;
                        }

                        m_hasFinishCloseViews.Clear();
                        m_hasFinishCloseViews = null;
                    }
                }
            }
            else
            {
                if (m_onAllViewsFinishClose != null)
                {
                    m_onAllViewsFinishClose(_viewName);
                    m_onAllViewsFinishClose = null;
                }
            }
        }

        /// <summary>
        /// The view is activated only when it carries IView; its OpenView reports through the open
        /// handler before children are opened in dictionary order.
        /// </summary>
        private void DoOpen()
        {
            IView _viewInterface = null;
            if (ViewObject != null)
            {
                _viewInterface = this.ViewObject.transform.GetComponent<IView>();
                if (_viewInterface != null)
                {
                    ViewObject.SetActive(true);
                    _viewInterface.OpenView();
                }
            }

            if (m_embeddedViewsContext != null && m_embeddedViewsContext.Count > 0)
            {
                foreach (KeyValuePair<eUIViewName, BaseContext> pair in m_embeddedViewsContext)
                {
                    pair.Value.Open();
                }
            }
        }

        /// <summary>
        /// Children close first, and their reports reach OnAfterCloseHandler while the dictionary
        /// still exists, so the completion callback fires from the last child. The dictionary is
        /// then dropped, so this view's own later close report finds no callback left. Without
        /// children, this view's report fires it.
        /// </summary>
        private void DoClose()
        {
            if (m_embeddedViewsContext != null && m_embeddedViewsContext.Count > 0)
            {
                foreach (KeyValuePair<eUIViewName, BaseContext> pair in m_embeddedViewsContext)
                {
                    pair.Value.Close();
                }
                m_embeddedViewsContext.Clear();
                m_embeddedViewsContext = null;
            }
            
            if (OnCloseContext != null)
            {
                OnCloseContext(this);
                OnCloseContext = null;
            }

            // The view must carry IView. CloseView runs before DestroyImmediate so the view
            // reports while it still exists; ViewObject is then nulled so IsOpened returns false.
            if (ViewObject != null)
            {
                IView _viewInterface = this.ViewObject.transform.GetComponent<IView>();
                _viewInterface.CloseView();
                GameObject.DestroyImmediate(ViewObject);
                ViewObject = null;
            }
        }

        /// <summary>
        /// Returns null for a name that is not embedded; the dictionary must exist, which holds
        /// only after InitContext with a non-empty list and before Close.
        /// </summary>
        public BaseContext GetEmbeddedView(eUIViewName _viewName)
        {
            BaseContext _context = null;
            if (m_embeddedViewsContext.ContainsKey(_viewName))
            {
                _context = m_embeddedViewsContext[_viewName];
            }

            return _context;
        }
        #endregion // private method >>>

        #region // privated method >>>
        /// <summary>
        /// Each entry's context type name comes from its view name, with UIConfig's view postfix
        /// swapped for the context postfix and the namespace prefixed. Type.GetType without an
        /// assembly name searches only the calling assembly and mscorlib, and an entry whose type
        /// is not found is skipped silently. Exceptions are logged per entry and the loop goes on.
        /// </summary>
        private void CreateEmbeddedViews(List<GallaNix.EmbeddedViewData> _embeddedViews, GameObject _viewIns, int _depth)
        {
            if (_embeddedViews != null && _embeddedViews.Count > 0)
            {
                /// initialize if need
                if (m_embeddedViewsContext == null)
                {
                    m_embeddedViewsContext = new Dictionary<eUIViewName, BaseContext>();
                }

                if (m_hasFinishOpenViews == null)
                {
                    m_hasFinishOpenViews = new List<eUIViewName>();
                }

                if (m_hasFinishCloseViews == null)
                {
                    m_hasFinishCloseViews = new List<eUIViewName>();
                }

                /// initiaze embedded view
                for (int i = 0; i < _embeddedViews.Count; ++i)
                {
                    string _embeddedViewContextType = _embeddedViews[i].EmbeddedViewName.ToString().Replace(UIConfig.PROJECT_UI_EMBEDDED_VIEW_POSTFIX, UIConfig.PROJECT_UI_EMBEDDED_CONTEXT_POSTFIX);
                    Type _type = Type.GetType(UIConfig.PROJECT_NAMESPACE + _embeddedViewContextType);
                    if (_type == null)
                        continue;

                    try
                    {
                        GameObject _prefab = Valdemex.Util.SimpleSingleton<Valdemex.Util.PreloadSystem>.Instance.GetPrefab(_embeddedViews[i].EmbeddedViewPrefabPath);

                        if (_prefab != null)
                        {
                            // instance
                            GameObject _viewInstance = GameObject.Instantiate(_prefab);
                            // The instance sits under the parent view with zero local position and
                            // rotation and unit scale.
                            _viewInstance.transform.SetParent(_viewIns.transform);
                            _viewInstance.transform.localPosition = Vector3.zero;
                            _viewInstance.transform.localRotation = Quaternion.Euler(Vector3.zero);
                            _viewInstance.transform.localScale = Vector3.one;

                            // initalize
                            BaseContext _context = Activator.CreateInstance(_type) as BaseContext;
                            // A null embedded list gives each child no children of its own, and
                            // this context's handlers become its completion callbacks.
                            _context.InitContext(_embeddedViews[i].EmbeddedViewName, _viewInstance, _depth
                                , _embeddedViews[i].RenderCamera, null, OnAfterOpenHandler, OnAfterCloseHandler);
                                
                            // Add throws on a repeated view name; the catch below logs it and the
                            // loop continues.
                            m_embeddedViewsContext.Add(_embeddedViews[i].EmbeddedViewName, _context);
                        }
                    }
                    catch (Exception _e)
                    {
                        Debug.LogError(_e.Message + "\n" + _e.StackTrace);
                    }
                }
            }
        }
        #endregion // privated method <<<
    }
}
