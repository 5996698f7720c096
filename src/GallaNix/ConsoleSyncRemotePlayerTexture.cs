using System;
using UnityEngine;

namespace GallaNix
{
    /// <summary>
    /// when some remote player(not local) change their avatar, we use this data to sync the texture to all machine
    /// </summary>
    [Serializable]
    class ConsoleSyncRemotePlayerTexture
    {

        public Int32 PlayerUid;
        public String OnlineId;

        public PlaylinkTexture2DInfo Texture2DInfo;

        /// <summary>
        /// The texture is packed into a serializable PlaylinkTexture2DInfo at construction, so the
        /// texture object itself is never part of the message.
        /// </summary>
        public ConsoleSyncRemotePlayerTexture(Int32 _uid, String _onlineId, Texture2D _texture)
        {
            PlayerUid = _uid;
            OnlineId = _onlineId;
            Texture2DInfo = PlaylinkTexture2DInfo.Create(_texture);
        }
    }
}
