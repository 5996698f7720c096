namespace GallaNix
{
    using Localization;
    using UnityEngine;

    /// <summary>
    /// Shows text followed by one up to m_WaitingTipsIndexMax dots, adding a dot every 0.5 seconds
    /// of fixed-update time. The text is either a translated localization term or plain text.
    /// Setting one of them to a non-empty value clears the other. If both are non-empty, the
    /// localization term wins. The label updates at once when either property is set, and at Start.
    /// </summary>
    public class WaitingTipsLabel : MonoBehaviour
    {
        private UILabel m_waitingTipsLabel;
        private float m_searchTipsUpdateInterval = 0.0f;
        public int m_WaitingTipsIndexMax = 3;
        public string m_LocalizationText = string.Empty;
        public string m_NormalText = string.Empty;
        private int m_searchTipsIndex = 1;

        public string LocalizationText
        {
            set
            {
                m_LocalizationText = value;
                if (!m_LocalizationText.Equals(string.Empty))
                {
                    m_NormalText = string.Empty;
                }
                updateTips();
            }
        }

        public string NormalText
        {
            set
            {
                m_NormalText = value;
                if (!m_NormalText.Equals(string.Empty))
                {
                    m_LocalizationText = string.Empty;
                }
                updateTips();
            }
        }

        private void initObject()
        {
            if (null == m_waitingTipsLabel)
            {
                m_waitingTipsLabel = this.GetComponent<UILabel>();
            }
        }

        private void Start()
        {
            updateTips();
        }

        private void FixedUpdate()
        {
            m_searchTipsUpdateInterval += Time.fixedDeltaTime;
            // The interval is counted with fixedDeltaTime, so the dots follow the fixed-update
            // timing rather than the frame rate.
            if (m_searchTipsUpdateInterval >= (0.5))
            {
                m_searchTipsUpdateInterval = 0;
                updateTips();
            }
        }

        private void updateTips()
        {
            initObject();

            string dot = string.Empty;

            // The dot count follows the index. With the default max of 3, the index goes 1, 2, 3,
            // 1, giving ".", "..", "..." and then "." again.
            for (int i = 0; i < m_searchTipsIndex; ++i)
            {
                dot += ".";
            }

            // Without a UILabel the text is not written, but the index below still advances.
            if (null != m_waitingTipsLabel)
            {
                string tempText = string.Empty;
                if (!m_LocalizationText.Equals(string.Empty))
                {
                    tempText = LocalizationManager.Instance.GetTermTranslation(m_LocalizationText);
                }
                else
                {
                    tempText = m_NormalText;
                }
                
                m_waitingTipsLabel.text = tempText + dot;
            }

            ++m_searchTipsIndex;
            if (m_searchTipsIndex > m_WaitingTipsIndexMax)
            {
                m_searchTipsIndex = 1;
            }
        }
    }
}
