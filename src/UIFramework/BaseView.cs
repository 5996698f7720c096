/*
 * Implements IView as a MonoBehaviour that a context drives. InitView stores the name, callbacks
 * and render-camera setup, after which OpenView and CloseView forward to those callbacks. OnShow
 * and OnHide toggle the active state, and touches from child TouchAction components come back
 * through OnTouched. Assigning BingdingContext stores the context in a BindableProperty, whose
 * change event unbinds the old context and binds the new one through PropertyBinder<T>.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UIFramework
{
    public class BaseView<T> : MonoBehaviour, IView where T : BaseContext
    {
        private const string m_classTag = "BaseView";

        public readonly BindableProperty<BaseContext> BaseContextProperty = new BindableProperty<BaseContext>();
        /// <summary>
        /// OnBindingContextChanged casts to T, so any context assigned must be a T or the cast
        /// throws.
        /// </summary>
        protected readonly PropertyBinder<T> binder = new PropertyBinder<T>();

        public BaseContext BingdingContext
        {
            get
            {
                return BaseContextProperty.Value;
            }
            set
            {
                // Subscribes once, before the first assignment, so that assignment already
                // triggers Bind.
                if (!m_isBindingContextInitialized)
                {
                    Initialize();
                    m_isBindingContextInitialized = true;
                }
                BaseContextProperty.Value = value;
            }
        }

        private eUIViewName m_viewName;

        private bool m_isBindingContextInitialized = false;

        private AfterOpenViewHandler m_openHandler;
        private AfterCloseViewHandler m_closeHandler;
        private ButtonPressedHandler m_btnPressedHandler;

        protected List<BoxCollider> m_touchColliders;
        public List<BoxCollider> TouchColliders
        {
            get
            {
                return m_touchColliders;
            }
        }

        #region // MonoBehaviour's Methods
        protected virtual void Start()
        {
        }

        protected virtual void OnDestroy()
        {
            m_isBindingContextInitialized = false;
            m_openHandler = null;
            m_closeHandler = null;
            m_btnPressedHandler = null;
        }
        #endregion

        #region // IView's Methods
        /// <summary>
        /// Only BGCamera views collect their box colliders and move to the "UI" layer; others get
        /// an empty list, so ToggleBoxColliders does nothing for them.
        /// </summary>
        public virtual void InitView(eUIViewName _viewName, int _depth, eViewRenderCamera _renderCamera
            , AfterOpenViewHandler _openHandler, AfterCloseViewHandler _closeHandler, ButtonPressedHandler _btnPressedHandler)
        {
            m_viewName = _viewName;
            m_openHandler = _openHandler;
            m_closeHandler = _closeHandler;
            m_btnPressedHandler = _btnPressedHandler;

            if (_renderCamera == eViewRenderCamera.BGCamera)
            {
                /// get table touch colliders
                m_touchColliders = new List<BoxCollider>(transform.GetComponentsInChildren<BoxCollider>());

                /// set layer to "UI"
                GallaNix.Misc.SetLayerRecursively(transform.gameObject, LayerMask.NameToLayer("UI"));
            }
            else
            {
                m_touchColliders = new List<BoxCollider>();
            }

            // Every TouchAction under the view is pointed at this view, so its touches arrive in
            // OnTouched.
            TouchAction[] _touchActions = transform.GetComponentsInChildren<TouchAction>();
            
            if (_touchActions != null && _touchActions.Length > 0)
            {
                for (int i = 0; i < _touchActions.Length; ++i)
                {
                    _touchActions[i].SetCurrentView(this);
                }
            }
        }

        public virtual void OpenView()
        {
            if (m_openHandler != null)
            {
                m_openHandler(m_viewName);
            }
        }

        /// <summary>
        /// Reports the close first, then drops the collider list so later ToggleBoxColliders calls
        /// do nothing.
        /// </summary>
        public virtual void CloseView()
        {
            if (m_closeHandler != null)
            {
                m_closeHandler(m_viewName);
            }

            if (m_touchColliders != null)
            {
                m_touchColliders.Clear();
                m_touchColliders = null;
            }
        }

        public virtual void OnShow()
        {
            GameObject _go = transform.gameObject;
            if (!_go.activeSelf)
                _go.SetActive(true);
        }

        public virtual void OnResume()
        {
        }

        public virtual void OnHide()
        {
            GameObject _go = transform.gameObject;
            if (_go.activeSelf)
                _go.SetActive(false);
        }

        public void ToggleBoxColliders(bool _isEnable)
        {
            if (m_touchColliders != null)
            {
                for (int i = 0; i < m_touchColliders.Count; i++)
                {
                    // Destroyed colliders compare equal to null in Unity and are skipped.
                    if (m_touchColliders[i] != null)
                    {
                        m_touchColliders[i].enabled = _isEnable;
                    }
                }
            }
        }

        public void OnTouched(eTouchOperation _operation, GameObject _touchedObject)
        {
            if (m_btnPressedHandler != null)
            {
                m_btnPressedHandler(_operation, _touchedObject);
            }
        }

        #endregion // IView's Methods <<<


        #region // private methods
        private void Initialize()
        {
            BaseContextProperty.OnValueChanged += OnBindingContextChanged;
        }

        /// <summary>
        /// Old and new values reach here only when they differ, so Unbind and Bind are not repeated
        /// for the same context.
        /// </summary>
        private void OnBindingContextChanged(BaseContext _oldContext, BaseContext _newContext)
        {
            if (_oldContext != null)
            {
                binder.Unbind((T)_oldContext);
            }
            if (_newContext != null)
            {
                binder.Bind((T)_newContext);
            }
        }
        #endregion // private method <<<
    }
}
