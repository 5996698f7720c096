/*
 * Shows a touch effect where the pointer is pressed. Each press moves the animator to the
 * pointer's world point 14 units in front of the camera and fires its "touch" trigger. Every
 * frame, the feedback camera is active only while the base layer is in the "Touch" state. The
 * static instance is set on Awake and cleared on destroy.
 */
using UnityEngine;

namespace GallaNix
{
    public class TouchFeedBackCtrl : MonoBehaviour
    {
        public Animator TouchAnimator;
        public Camera TouchFeedBackCamera;
        private const string m_touchAnimationStateName = "Touch";
        private const string m_noTouchAnimationStateName = "No_Touch";

        static TouchFeedBackCtrl m_instance = null;

        public static TouchFeedBackCtrl Instance
        {
            get
            {
                return m_instance;
            }
        }

        void Awake()
        {
            m_instance = this;
        }

        void OnDestroy()
        {
            m_instance = null;
        }


        void Update()
        {
            ToggleCamera();
            if (Input.GetKeyDown(KeyCode.Mouse0))
            {
                PlayTouchFeedBack();
            }
        }

        /// <summary>
        /// Acts on the static instance rather than on this, so it has no effect before Awake.
        /// </summary>
        public void EnableTouchFeedBack()
        {
            if (null != m_instance)
            {
                if (!m_instance.enabled)
                {
                    m_instance.enabled = true;
                }
            }
        }

        void PlayTouchFeedBack()
        {
            // z is the distance from the camera used for ScreenToWorldPoint.
            Vector3 worldPosition = TouchFeedBackCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 14f));
            TouchAnimator.transform.position = worldPosition;
            TouchAnimator.SetTrigger("touch");
        }

        void ToggleCamera()
        {
            AnimatorStateInfo animatorStateInfo = TouchAnimator.GetCurrentAnimatorStateInfo(0);
            TouchFeedBackCamera.transform.gameObject.SetActive(animatorStateInfo.IsName(m_touchAnimationStateName));
        }
    }
}
