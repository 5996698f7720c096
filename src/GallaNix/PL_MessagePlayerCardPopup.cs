/*
 * Serializable input message holding what a player-card popup shows: uid, online id, display name,
 * position, type, card data, title picture URL and an XP requirement. The constructor stores
 * platformId as onlineId and name as displayName.
 */
namespace GallaNix
{
    using System;
    using GamepadInput;
    using UNO;

    [Serializable]
    public class PL_MessagePlayerCardPopup : PL_MessageBase
    {
        public Int32 playerUID = -1;
        public String onlineId;
        public String displayName;
        public Byte playerPos;
        public Byte playerType;
        public PlayerCardData playerCardData;
        /// <summary>
        /// titleN 图片地址
        /// </summary>
        public String TitlePicURL = String.Empty;
        /// <summary>
        /// 角标进度
        /// </summary>
        public float XPRequirement = -1;
        public PL_MessagePlayerCardPopup(String platformId, String name, Byte type, PlayerCardData _playerCardData, Int32 _playerUID, Int32 _playerPos, String _TitlePicURL, float _XPRequirement, GamePad.Button _btn, GamePad.Trigger _trigger, GamePad.Axis _axis, Single _XOffset = 0, Single _YOffset = 0)
            : base(_btn, _trigger, _axis, _XOffset, _YOffset)
        {
            onlineId = platformId;
            displayName = name;
            playerType = type;
            playerCardData = _playerCardData;
            playerUID = _playerUID;
            // The Int32 position is cast to Byte, which keeps only the low 8 bits in an unchecked
            // context. For example, 257 becomes 1 and -1 becomes 255.
            playerPos = (Byte)_playerPos;
            TitlePicURL = _TitlePicURL;
            XPRequirement = _XPRequirement;
        }
    }
}
