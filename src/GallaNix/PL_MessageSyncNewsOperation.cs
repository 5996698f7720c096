/*
 * Serializable input message carrying one flag for whether the news page is open, set by the
 * constructor together with the base input and time stamp.
 */
namespace GallaNix
{
    using GamepadInput;
    using System;

    [Serializable]
    public class PL_MessageSyncNewsOperation : PL_MessageBase
    {
        public Boolean IsOpenNewsPage;
        public PL_MessageSyncNewsOperation(Boolean _isOpen, GamePad.Button _btn, GamePad.Trigger _trigger, GamePad.Axis _axis, Single _XOffset = 0, Single _YOffset = 0)
            : base(_btn, _trigger, _axis, _XOffset, _YOffset)
        {
            IsOpenNewsPage = _isOpen;
        }
    }
}
