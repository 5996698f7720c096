/*
 * Serializable input message saying whether the credits run in normal or sped-up mode. It uses the
 * nested CreditsOperaion enum, where eNormal is 0 and eSpeedup is 1.
 */
using GamepadInput;
using System;

namespace GallaNix
{
    [Serializable]
    public class PL_MessageSyncCreditsOperation : PL_MessageBase
    {
        public CreditsOperaion CurrentCreditsOperation;

        public PL_MessageSyncCreditsOperation(CreditsOperaion _operation, GamePad.Button _btn, GamePad.Trigger _trigger, GamePad.Axis _axis, Single _XOffset = 0f, Single _YOffset = 0f) : base(_btn, _trigger, _axis, _XOffset, _YOffset)
        {
            CurrentCreditsOperation = _operation;
        }

        public enum CreditsOperaion
        {
            eNormal,
            eSpeedup
        }
    }
}
