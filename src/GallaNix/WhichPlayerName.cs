/*
 * Shows a 3D text label naming whose hand is shown, visible only while the player holds cards. The
 * label type starts as "other". SetIsMainPlayer switches it to main or partner with a fixed
 * localized text, after which SetOtherPlayerName no longer changes the text. Awake places the
 * object, lowers the label's sorting order and hides it until Update finds cards.
 */
using UnityEngine;

namespace GallaNix
{
    public class WhichPlayerName : MonoBehaviour
    {
        public Player m_player = null;
        public TextMesh m_playerTips = null;
        private PlayerTipsType m_tipsType = PlayerTipsType.eOther;

        void Awake()
        {
            // A fixed world position is applied to every instance, overriding any placement in the
            // scene.
            transform.position = new Vector3(-3.5f, 0.25f, 2.0f);

            MeshRenderer mr = this.m_playerTips.gameObject.GetComponent<MeshRenderer>();
            // m_playerTips must be assigned at this point, since it is used here without a null
            // check. Sorting order -10 draws the label before renderers with higher orders, so it
            // appears behind them.
            mr.sortingOrder = -10;

            this.hidePlayerTips();
        }

        void Update()
        {
            if (null != this.m_player && null != this.m_player.cards && this.m_player.cards.Count > 0)
            {
                this.showPlayerTips();
            }
            else
            {
                this.hidePlayerTips();
            }
        }

        public void SetActive(bool _active)
        {
            this.gameObject.SetActive(_active);
        }

        public void SetOtherPlayerName(PlayerDef.PlayerType _type, string _name)
        {
            // Only labels still of type eOther take a name. Remote player names are treated as
            // localization keys, and local names are shown as given.
            if (PlayerTipsType.eOther == this.m_tipsType)
            {
                if (PlayerDef.PlayerType.Remote == _type)
                {
                    this.m_playerTips.text = Localization.LocalizationManager.Instance.GetTermTranslation(_name);
                }
                else
                {
                    this.m_playerTips.text = _name;
                }
            }
        }

        /// <summary>
        /// Passing false marks the label as the partner's hand. Either way the type then blocks
        /// later SetOtherPlayerName calls, unless m_playerTips is null, in which case nothing
        /// changes.
        /// </summary>
        public void SetIsMainPlayer(bool _isMainPlayer = true)
        {
            if (null != this.m_playerTips)
            {
                if (_isMainPlayer)
                {
                    this.m_tipsType = PlayerTipsType.eMain;
                    this.m_playerTips.text = Localization.LocalizationManager.Instance.GetTermTranslation("UI_MOBILE_HUD_PLAYERHAND");
                }
                else
                {
                    this.m_tipsType = PlayerTipsType.ePartner;
                    this.m_playerTips.text = Localization.LocalizationManager.Instance.GetTermTranslation("UI_MOBILE_HUD_PARTNERHAND");
                }
            }
        }

        private void showPlayerTips()
        {
            if (null != this.m_playerTips)
            {
                this.m_playerTips.gameObject.SetActive(true);
            }
        }

        private void hidePlayerTips()
        {
            if (null != this.m_playerTips)
            {
                this.m_playerTips.gameObject.SetActive(false);
            }
        }

        private enum PlayerTipsType
        {
            eOther,
            eMain,
            ePartner
        }
    }
}
