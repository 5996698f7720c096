/*
 * Relays NGUI's event messages, which NGUI sends to this object, to the view set through
 * SetCurrentView. Each message becomes an eTouchOperation, along with the object UICamera reports.
 * Hover passes hoveredObject, and the other events pass selectedObject. With no view set, hover is
 * ignored silently and the other events log an error.
 */
using UnityEngine;
using GallaNix;

namespace UIFramework
{
    public class TouchAction : MonoBehaviour
    {
        private IView m_currentView;

        void Start()
        {

        }

        void OnDestroy()
        {
            // Dropping the reference lets a destroyed relay stop holding the view.
            m_currentView = null;
        }

        public void SetCurrentView(IView _currentView)
        {
            m_currentView = _currentView;
        }

        public void OnHover(bool _isOver)
        {
            if (m_currentView != null)
            {
                m_currentView.OnTouched(_isOver ? eTouchOperation.HoverIn : eTouchOperation.HoverOut, UICamera.hoveredObject);
            }
        }

        public void OnClick()
        {
            if (m_currentView != null)
            {
                m_currentView.OnTouched(eTouchOperation.Click, UICamera.selectedObject);
            }
            else
            {
                Debug.LogError("TouchAction: Why m_currentView is NULL?");
            }
        }

        public void OnDoubleClick()
        {
            if (m_currentView != null)
            {
                m_currentView.OnTouched(eTouchOperation.DoubleClick, UICamera.selectedObject);
            }
            else
            {
                Debug.LogError("TouchAction: Why m_currentView is NULL?");
            }
        }

        public void OnDragStart()
        {
            if (m_currentView != null)
            {
                m_currentView.OnTouched(eTouchOperation.DragStart, UICamera.selectedObject);
            }
            else
            {
                Debug.LogError("TouchAction: Why m_currentView is NULL?");
            }
        }

        public void OnDrag(Vector2 _delta)
        {
            if (m_currentView != null)
            {
                // The drag delta is not forwarded. The view gets only the operation and the
                // selected object.
                m_currentView.OnTouched(eTouchOperation.Drag, UICamera.selectedObject);
            }
            else
            {
                Debug.LogError("TouchAction: Why m_currentView is NULL?");
            }
        }

        public void OnDragEnd()
        {
            if (m_currentView != null)
            {
                m_currentView.OnTouched(eTouchOperation.DragEnd, UICamera.selectedObject);
            }
            else
            {
                Debug.LogError("TouchAction: Why m_currentView is NULL?");
            }
        }
    }
}
