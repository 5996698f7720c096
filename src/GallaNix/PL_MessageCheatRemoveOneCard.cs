/*
 * Serializable message naming a target player uid and that player's card indexes with the removed
 * card left out. The list is stored by reference, not copied, and the input goes to the base
 * constructor, which also stamps the time.
 */
namespace GallaNix
{
    using System;
    using System.Collections.Generic;
    using GamepadInput;

    // this message is in use for removing one from all local players
    [Serializable]
    public class PL_MessageCheatRemoveOneCard : PL_MessageBase
    {
        public Int32 TargetPlayerUid = -1;
        public List<Byte> AllCardsIndexOfGuidExceptRemoveCard;
        public PL_MessageCheatRemoveOneCard(Int32 _playerUid, List<byte> _cards, GamePad.Button _btn, GamePad.Trigger _trigger, GamePad.Axis _axis, Single _XOffset = 0f, Single _YOffset = 0f)
            : base(_btn, _trigger, _axis, _XOffset, _YOffset)
        {
            TargetPlayerUid = _playerUid;
            AllCardsIndexOfGuidExceptRemoveCard = _cards;
        }
    }
}
