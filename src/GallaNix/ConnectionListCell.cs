/*
 * One row of the console list. InitCell looks up and caches the child name label and the Normal
 * and Selected backgrounds, stores the console info and its owning scroll view, and resets the
 * row's x, z and scale. Clicks are forwarded to the scroll view, and setting IsSelected swaps
 * which background is active.
 */
using UnityEngine;

namespace GallaNix
{
    public class ConnectionListCell : MonoBehaviour
    {
        private UILabel m_PSName = null;
        private UIDragScrollView m_dragScrollView = null;
        private ConnectionListScrollView m_scrollView = null;
        private GameObject m_NormalBg = null;
        private GameObject m_SelectedBg = null;

        private ConsoleSystemInfo m_ps4Info = null;
        public ConsoleSystemInfo PSInfo
        {
            get
            {
                return m_ps4Info;
            }
        }

        private bool m_isSelected = false;
        /// <summary>
        /// The backgrounds are found only in initObject, so this setter needs InitCell to have run
        /// first.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return m_isSelected;
            }
            set
            {
                m_isSelected = value;
                updateCellBg();
            }
        }

        private void initObject()
        {
            // Each lookup happens only while its field is still null, so reusing a cell for
            // another console skips the transform searches.
            if (null == m_PSName)
            {
                m_PSName = transform.Find("PSName").GetComponent<UILabel>();
            }

            if (null == m_dragScrollView)
            {
                m_dragScrollView = transform.GetComponent<UIDragScrollView>();
            }

            if (null == m_NormalBg)
            {
                m_NormalBg = transform.Find("Normal").gameObject;
            }
            if (null == m_SelectedBg)
            {
                m_SelectedBg = transform.Find("Selected").gameObject;
            }

            updateCellBg();
        }

        public void InitCell(ConnectionListScrollView _scrollView, ConsoleSystemInfo _ps4Info)
        {
            initObject();
            m_scrollView = _scrollView;
            m_ps4Info = _ps4Info;
            m_PSName.text = _ps4Info.ConsoleSystemName;
            // Keeps the y the list placed the row at, but forces x and z to 0 and the scale to 1.
            transform.localPosition = new Vector3(0, transform.localPosition.y, 0);
            transform.localScale = new Vector3(1, 1, 1);
        }

        public void OnCellClick()
        {
            if (null != m_scrollView)
            {
                m_scrollView.OnCellClick(this);
            }
        }

        private void updateCellBg()
        {
            if (m_isSelected)
            {
                m_NormalBg.SetActive(false);
                m_SelectedBg.SetActive(true);
            }
            else
            {
                m_NormalBg.SetActive(true);
                m_SelectedBg.SetActive(false);
            }
        }
    }
}
