/*
 * A player tag built on PlaylinkPlayerInfoView that picks its background sprite by seat number and
 * reads 2v2 mode from GameManager. It also fills a partner label with a localized format string
 * holding the player name. UpdatePosition moves every listed transform to the given local y.
 */
using UnityEngine;

namespace GallaNix
{
    public class WhichPlayerTips : PlaylinkPlayerInfoView
    {
        public UILabel m_PartnerPlayerLabel;
        public Transform[] m_Transforms;

        protected override string getColorSpriteName(Deck_Enum _position)
        {
            // For example, a position whose enum value is 2 gives "ui_name_bg_2".
            return "ui_name_bg_" + (int)_position;
        }

        protected override bool is2V2Mode()
        {
            return GameManager.GetInstance().Is2V2Mode;
        }

        protected override void refreshPlayerInfoWithoutPortrait()
        {
            base.refreshPlayerInfoWithoutPortrait();
            if (null != m_PartnerPlayerLabel)
            {
                // Runs after the base refresh. The translated term is used as a format string with
                // the player name as its first argument.
                m_PartnerPlayerLabel.text = string.Format(Localization.LocalizationManager.Instance.GetTermTranslation("UI_CONSOLE_VERSUS_MEMBERS_HAND", false, null, string.Empty), getPlayerName());
            }
        }

        public void UpdatePosition(float _distance)
        {
            foreach (Transform transform in this.m_Transforms)
            {
                // Only y changes; x and z keep their current values.
                transform.localPosition = new Vector3(transform.localPosition.x, _distance, transform.localPosition.z);
            }
        }
    }
}
