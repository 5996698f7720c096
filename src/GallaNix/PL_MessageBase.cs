/*
 * Serializable base for messages that carry one simulated gamepad input: a button, trigger and
 * axis with X/Y axis offsets, plus a CurrentSyn stamp. Subclasses add their own payload fields on
 * top of it.
 */
using System;
using GamepadInput;
using UnityEngine;

namespace GallaNix
{
    [Serializable]
    public class PL_MessageBase
    {
        public Double CurrentSyn = -1;
        public GamePad.Button CurrentBtn = GamePad.Button.None;
        public GamePad.Trigger CurrentTrigger = GamePad.Trigger.None;
        public GamePad.Axis CurrentAxis = GamePad.Axis.None;
        public Single CurrentAxisXOffset;
        public Single CurrentAxisYOffset;
        /// <summary>
        /// CurrentSyn stays -1 rather than a time, and both offsets keep their default of 0.
        /// </summary>
        public PL_MessageBase()
        {
            CurrentSyn = -1;
            CurrentBtn = GamePad.Button.None;
            CurrentTrigger = GamePad.Trigger.None;
            CurrentAxis = GamePad.Axis.None;
        }

        public PL_MessageBase(GamePad.Button _btn, GamePad.Trigger _trigger, GamePad.Axis _axis, Single _XOffset = 0f, Single _YOffset = 0f)
        {
            // Seconds since startup in real time, which Time.timeScale does not affect.
            CurrentSyn = Time.realtimeSinceStartup;
            CurrentBtn = _btn;
            CurrentTrigger = _trigger;
            CurrentAxis = _axis;
            CurrentAxisXOffset = _XOffset;
            CurrentAxisYOffset = _YOffset;
        }
    }
}
