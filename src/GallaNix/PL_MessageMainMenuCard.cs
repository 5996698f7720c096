/*
 * Serializable input message carrying the selected main-menu card index. The lobby card tap sends
 * it with every input set to None.
 */
using System;
using GamepadInput;

namespace GallaNix
{
    [Serializable]
    public class PL_MessageMainMenuCard : PL_MessageBase
    {
        public Int32 CurrentSelectCardIndex = -1;

        public PL_MessageMainMenuCard(Int32 _cardIndex, GamePad.Button _btn, GamePad.Trigger _trigger, GamePad.Axis _axis, Single _XOffset = 0f, Single _YOffset = 0f)
            : base(_btn, _trigger, _axis, _XOffset, _YOffset)
        {
            CurrentSelectCardIndex = _cardIndex;
        }
    }
}
