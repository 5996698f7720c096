/*
 * Reference-counted switch for one mask object. Show adds one and Hide subtracts one, and the mask
 * sprite is active only while the count is above zero, so several callers can share the same mask.
 */
using UnityEngine;

namespace GallaNix
{
    public class BgMask : MonoBehaviour
    {
        public GameObject m_MaskSprite;

        // 统计show的次数
        private int m_showCount = 0;
        /// <summary>
        /// The count starts at zero, so the mask begins hidden until some caller runs Show.
        /// </summary>
        void Start()
        {
            refresh();
        }

        public void Show()
        {
            ++m_showCount;
            refresh();
        }

        public void Hide()
        {
            --m_showCount;
            refresh();
        }

        private void refresh()
        {
            if (m_showCount > 0)
            {
                setMaskSpriteActive(true);
            }
            else
            {
                setMaskSpriteActive(false);
            }
        }

        private void setMaskSpriteActive(bool _active)
        {
            if (null != m_MaskSprite)
            {
                m_MaskSprite.SetActive(_active);
            }
        }
    }
}
