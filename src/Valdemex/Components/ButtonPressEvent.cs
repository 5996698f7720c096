/*
 * Carries a gamepad button press and relays it to static subscribers: the constructor hooks
 * OnEmitEvent onto the base OnEventImpl, so when the base raises that, each OnEvent handler gets
 * this instance with ButtonCode and ControllerIndex.
 */
namespace Valdemex.Components
{
    using System;
    using UnityEngine;

    public class ButtonPressEvent : GamePlayEventBase
    {
        public ButtonPressEvent() : base(ButtonPressEvent.kEventID)
        {
			this.OnEventImpl += new EventBase.OnEventDelegate(this.OnEmitEvent);
        }

        public const string kEventName = "ButtonPressEvent";

        public const ulong kEventID = 909727125574335555;

        /// <summary>
        /// Delegate type of OnEvent for this object
        /// </summary>
        /// <param name="_evt">The event itself sending the notification</param>
        public delegate void OnEmitEventDelegate(ButtonPressEvent _evt);
        /// <summary>
        /// Static, so one subscription hears presses from every instance.
        /// </summary>
        public static event OnEmitEventDelegate OnEvent;

		private void OnEmitEvent(EventBase _evt)
		{
			if(OnEvent != null)
				OnEvent.Invoke(this);
		}
		
        public GamepadInput.GamePad.Button ButtonCode;
        public int ControllerIndex;
    }
}
