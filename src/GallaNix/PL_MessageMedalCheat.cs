/*
 * Serializable input message for a title cheat: the ETitleType, Invalid by default, and a flag for
 * whether to trigger it. The constructor sets both along with the base input.
 */
using System;
using GamepadInput;
using UNO.GamePlay;

namespace GallaNix
{
    [Serializable]
    public class PL_MessageMedalCheat : PL_MessageBase
    {
        public Boolean IsTriggerCheat;
        public ETitleType CheatTitleType = ETitleType.Invalid;

        public PL_MessageMedalCheat(ETitleType _type, Boolean _isCheat, GamePad.Button _btn, GamePad.Trigger _trigger, GamePad.Axis _axis, Single _XOffset = 0, Single _YOffset = 0)
            : base(_btn, _trigger, _axis, _XOffset, _YOffset)
        {
            CheatTitleType = _type;
            IsTriggerCheat = _isCheat;
        }

    }
}
