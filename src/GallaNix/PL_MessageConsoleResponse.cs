/*
 * Serializable input message that also carries a Double CurrentAck from the caller, -1 by default,
 * beside the base's time stamp.
 */
using System;
using GamepadInput;

namespace GallaNix
{
    [Serializable]
    public class PL_MessageConsoleResponse : PL_MessageBase
    {
        public Double CurrentAck = -1;

        public PL_MessageConsoleResponse(Double _ack, GamePad.Button _btn, GamePad.Trigger _trigger, GamePad.Axis _axis, Single _XOffset = 0f, Single _YOffset = 0f)
            : base(_btn, _trigger, _axis, _XOffset, _YOffset)
        {
            CurrentAck = _ack;
        }
    }
}
