/*
 * Shows a player's head in the HUD either as an AI sprite or as an avatar texture, with one of the
 * two child objects active. RefreshPlayerPortrait stores the PlayerDef and redraws. After that, a
 * PlayerInfoChangedEvent from the EventManager whose PlayerUid matches the stored player triggers
 * a redraw. AI players get their AI texture name as a sprite. Other players get a texture from
 * PlaylinkPlayerManager chosen by player type, deck position and online state, falling back to the
 * Playlink sprite name when no texture is found.
 */
using UnityEngine;
using Valdemex;
using Valdemex.Components;
using Valdemex.Util;

namespace GallaNix
{
    public class PlayerPortrait : MonoBehaviour
    {
        private GameObject m_currentPlayerAIHead;
        private GameObject m_currentPlayerHead;
        private PlayerDef m_playerDef;

        private void Awake()
        {
            // Both children are found under "HUD". A missing path leaves Find returning null, and
            // the following member access then throws in Awake.
            this.m_currentPlayerAIHead = this.transform.Find("HUD").transform.Find("AI_Portrait").gameObject;
            this.m_currentPlayerHead = this.transform.Find("HUD").transform.Find("Avatar").gameObject;
        }

        private void Start()
        {
            SimpleSingleton<EventManager>.Instance.Subscribe(new PlayerInfoChangedEvent(), this.onPlayerInfoChangedHandler);
        }

        private void OnDestroy()
        {
            SimpleSingleton<EventManager>.Instance.Unsubscribe(new PlayerInfoChangedEvent(), this.onPlayerInfoChangedHandler);
        }

        private void onPlayerInfoChangedHandler(EventBase _evt)
        {
            // Events that arrive before RefreshPlayerPortrait is first called, or that concern
            // other players, are ignored.
            if (null != this.m_playerDef)
            {
                PlayerInfoChangedEvent playerInfoChangeEvt = _evt as PlayerInfoChangedEvent;
                if (null != playerInfoChangeEvt)
                {
                    if (playerInfoChangeEvt.PlayerUid == this.m_playerDef.PlayerUid)
                    {
                        this.refreshPlayerPortrait(); ;
                    }
                }
            }
        }

        public void RefreshPlayerPortrait(PlayerDef _playerDef)
        {
            this.m_playerDef = _playerDef;
            this.refreshPlayerPortrait();
        }

        private void refreshPlayerPortrait()
        {
            if (null != this.m_playerDef)
            {
            if (this.m_playerDef.IsAIPlayer())
            {
                this.setAIHead(this.m_playerDef.AITextureName);
            }
            else
            {
                PlaylinkPlayerInfo playerInfo = SimpleSingleton<PlaylinkPlayerManager>.Instance.GetPlaylinkPlayerInfo(this.m_playerDef.PlayerUid);
                // If PlaylinkPlayerManager has no info for the uid, nothing is redrawn and the
                // previous head stays.
                if (null != playerInfo)
                {
                    // Remote players use the avatar looked up by platform id and uid; the Playlink
                    // sprite name is the fallback if that avatar is null.
                    if (PlayerDef.PlayerType.Remote == this.m_playerDef.Type)
                    {
                        Texture2D remoteTexture = SimpleSingleton<PlaylinkPlayerManager>.Instance.GetRemoteAvatar(this.m_playerDef.PlatformId, this.m_playerDef.PlayerUid);
                        this.setPlayerHead(playerInfo.GetPlaylinkTexture(), remoteTexture);
                    }
                    else
                    {
                        Texture2D texture = null;

                        // For local players, positions center and deck use the player info's own
                        // texture. Otherwise, online players whose actual name matches the info's
                        // name, or who use the PSN avatar, get the host texture. Any other case
                        // leaves texture null, so the sprite from GetPlaylinkTexture is shown.
                        if (Deck_Enum.center == this.m_playerDef.Position || Deck_Enum.deck == this.m_playerDef.Position)
                        {
                            texture = playerInfo.GetTexture();
                        }
                        else if (GameSetting.IsOnline() && null != this.m_playerDef && null != this.m_playerDef.PlayerActualName
                            && this.m_playerDef.PlayerActualName.Equals(playerInfo.GetActualName()))
                        {
                            texture = SimpleSingleton<PlaylinkPlayerManager>.Instance.HostPlayerTexture;
                        }
                        else if (GameSetting.IsOnline() && null != this.m_playerDef && this.m_playerDef.UsePsnAvatar)
                        {
                            texture = SimpleSingleton<PlaylinkPlayerManager>.Instance.HostPlayerTexture;
                        }

                        this.setPlayerHead(playerInfo.GetPlaylinkTexture(), texture);
                    }
                }
            }
        }
        }

        /// <summary>
        /// Tries the texture first and falls back to the sprite name only when the texture is null.
        /// </summary>
        private void setPlayerHead(string _aiHead, Texture2D _playerTexture)
        {
            if (!this.showPlayerHead(_playerTexture))
            {
                this.showAIImage(_aiHead);
            }
        }

        private void setAIHead(string _head)
        {
            this.showAIImage(_head);
        }

        private void showAIImage(string _spriteName)
        {
            this.m_currentPlayerAIHead.SetActive(true);
            this.m_currentPlayerHead.SetActive(false);

            UISprite uiSpritePortrait = this.m_currentPlayerAIHead.GetComponent<UISprite>();
            uiSpritePortrait.spriteName = _spriteName;
        }

        /// <summary>
        /// Returns true only when a texture was applied. With a null texture it changes nothing and
        /// returns false.
        /// </summary>
        private bool showPlayerHead(Texture2D _playerTexture)
        {
            bool showHead = false;

            if (null != _playerTexture)
            {
                showHead = true;

                this.m_currentPlayerAIHead.SetActive(false);

                UITexture uiTexturePortait = this.m_currentPlayerHead.GetComponent<UITexture>();
                uiTexturePortait.mainTexture = _playerTexture;
                this.m_currentPlayerHead.SetActive(true);
            }

            return showHead;
        }

        /// <summary>
        /// Applies a downloaded texture. A null texture leaves the current head as it is.
        /// </summary>
        private void onDownloadTexture(string _textureUrl, Texture2D _texture)
        {
            this.showPlayerHead(_texture);
        }
    }
}
