namespace Valdemex.Components
{
    using System;

    /// <summary>
    /// Carries no fields; it only signals that the host player changed.
    /// </summary>
    public class HostPlayerChangedEvent : GamePlayEventBase
    {
        public HostPlayerChangedEvent() : base(HostPlayerChangedEvent.kEventID)
        {
			this.OnEventImpl += new EventBase.OnEventDelegate(this.OnEmitEvent);
        }

        public const string kEventName = "HostPlayerChangedEvent";

        public const ulong kEventID = 909727128641171816;

        /// <summary>
        /// Delegate type of OnEvent for this object
        /// </summary>
        /// <param name="_evt">The event itself sending the notification</param>
        public delegate void OnEmitEventDelegate(HostPlayerChangedEvent _evt);
        /// <summary>
        /// Static, so a subscriber stays attached across all instances until it explicitly
        /// unsubscribes.
        /// </summary>
        public static event OnEmitEventDelegate OnEvent;

		private void OnEmitEvent(EventBase _evt)
		{
			if(OnEvent != null)
				OnEvent.Invoke(this);
		}
		
    }
}
