/*
 * Shows a player's name, color and portrait in a world-space player bar, on top of
 * PlaylinkPlayerInfoView. CurrentPlayer and Awake pass the player's Def to the base class. Update
 * then shows the name, color and portrait while the player holds at least one card and hides them
 * otherwise. The class also maps the player's position to a highlight sprite and reads 2v2 mode
 * from GameManager.
 */
using UnityEngine;

namespace GallaNix
{
    public class PlayerInfoView : PlaylinkPlayerInfoView
    {
        public Player m_Player = null;

        /// <summary>
        /// Write-only. A null value clears m_Player but leaves the base PlayerDef as it was.
        /// </summary>
        public Player CurrentPlayer
        {
            set
            {
                this.m_Player = value;
                if (null != this.m_Player)
                {
                    base.PlayerDef = this.m_Player.Def;
                }
            }
        }

        private void Awake()
        {
            if (null != this.m_Player)
            {
                base.PlayerDef = this.m_Player.Def;
            }

            // A fixed world position and a 0.007 scale are set on every instance, overriding any
            // placement in the scene.
            base.transform.position = new Vector3(-2.4f, 0.15f, 1.6f);
            base.transform.localScale = new Vector3(0.007f, 0.007f, 0.007f);
        }

        private void Start()
        {
            this.hidePlayerTips();
        }

        private void Update()
        {
            // Runs every frame. A null player or a null or empty card list hides the tips.
            if (null != this.m_Player && null != this.m_Player.cards && this.m_Player.cards.Count > 0)
            {
                this.showPlayerTips();
            }
            else
            {
                this.hidePlayerTips();
            }
        }

        protected override string getColorSpriteName(Deck_Enum _position)
        {
            string colorSpriteName = string.Empty;

            // The position enum is cast to COLORS. Any value that is not one of the four colors
            // returns an empty string.
            switch ((COLORS)_position)
            {
                case COLORS.red:
                    colorSpriteName = "PlayerBar_Red_Highlight";
                    break;
                case COLORS.green:
                    colorSpriteName = "PlayerBar_Green_Highlight";
                    break;
                case COLORS.yellow:
                    colorSpriteName = "PlayerBar_Yellow_Highlight";
                    break;
                case COLORS.blue:
                    colorSpriteName = "PlayerBar_Blue_Highlight";
                    break;
            }

            return colorSpriteName;
        }

        private void showPlayerTips()
        {
            // The activeSelf checks avoid calling SetActive every frame when nothing changes.
            // m_PlayerName and m_PlayerPortrait are used without null checks, so they must be
            // assigned; m_PlayerColor may be null.
            if (!this.m_PlayerName.gameObject.activeSelf)
            {
                this.m_PlayerName.gameObject.SetActive(true);
            }

            if (null != this.m_PlayerColor && !this.m_PlayerColor.activeSelf)
            {
                this.m_PlayerColor.SetActive(true);
            }

            if (!this.m_PlayerPortrait.gameObject.activeSelf)
            {
                this.m_PlayerPortrait.gameObject.SetActive(true);
            }
        }

        private void hidePlayerTips()
        {
            if (this.m_PlayerName.gameObject.activeSelf)
            {
                this.m_PlayerName.gameObject.SetActive(false);
            }

            if (null != this.m_PlayerColor && this.m_PlayerColor.activeSelf)
            {
                this.m_PlayerColor.SetActive(false);
            }

            if (this.m_PlayerPortrait.gameObject.activeSelf)
            {
                this.m_PlayerPortrait.gameObject.SetActive(false);
            }
        }

        protected override bool is2V2Mode()
        {
            return GameManager.GetInstance().Is2V2Mode;
        }
    }
}
