/*
 * Relays touch events raised on this GameObject to a separate manager object. Each handler checks
 * m_TouchManager and, if it is set, uses Unity's SendMessage to call the method of the same name
 * on every script of that object, passing this component as the argument so the receiver can tell
 * which object raised the event. A missing receiver method is silently ignored, while an unset
 * manager only logs an error.
 */
namespace GallaNix
{
    using UnityEngine;

    /// <summary>
    /// How to get the touch action message from TouchManager? 
    /// 	1. void OnDrop(GameTouchAction _action)
    /// </summary>
    public class GameTouchAction : MonoBehaviour
    {
        /// <summary>
        /// Must be assigned, for example in the Inspector, before any event fires; while it is
        /// null, every event is dropped and an error is logged instead.
        /// </summary>
        public GameObject m_TouchManager = null;

#region TouchManager Message
        public void OnDrop()
        {
            if (null != m_TouchManager)
                m_TouchManager.SendMessage("OnDrop", this, SendMessageOptions.DontRequireReceiver);
            else
                Debug.LogError("TouchAction: Why m_TouchManager is NULL?");
        }
        public void OnClick()
        {
            if (null != m_TouchManager)
                m_TouchManager.SendMessage("OnClick", this, SendMessageOptions.DontRequireReceiver);
            else
                Debug.LogError("TouchAction: Why m_TouchManager is NULL?");
        }
        public void OnDoubleClick()
        {
            if (null != m_TouchManager)
                m_TouchManager.SendMessage("OnDoubleClick", this, SendMessageOptions.DontRequireReceiver);
            else
                Debug.LogError("TouchAction: Why m_TouchManager is NULL?");
        }

        public void OnDragStart()
        {
            if (null != m_TouchManager)
                m_TouchManager.SendMessage("OnDragStart", this, SendMessageOptions.DontRequireReceiver);
            else
                Debug.LogError("TouchAction: Why m_TouchManager is NULL?");
        }
        /// <summary>
        /// The manager's OnDrag receives this component as its argument, not _delta.
        /// </summary>
        public void OnDrag(Vector2 _delta)
        {
            if (null != m_TouchManager)
                m_TouchManager.SendMessage("OnDrag", this, SendMessageOptions.DontRequireReceiver);
            else
                Debug.LogError("TouchAction: Why m_TouchManager is NULL?");
        }
        public void OnDragEnd()
        {
            if (null != m_TouchManager)
                m_TouchManager.SendMessage("OnDragEnd", this, SendMessageOptions.DontRequireReceiver);
            else
                Debug.LogError("TouchAction: Why m_TouchManager is NULL?");
        }
#endregion
    }
}
