/*
 * Reports a player's ready status change, keyed by PlayerUid, and forwards it to static
 * subscribers when the base raises OnEventImpl, which the constructor wires to OnEmitEvent.
 */
namespace Valdemex.Components
{
    using System;

    public class PlaylinkReadyStatusChangedEvent : GamePlayEventBase
    {
        public PlaylinkReadyStatusChangedEvent() : base(PlaylinkReadyStatusChangedEvent.kEventID)
        {
			this.OnEventImpl += new EventBase.OnEventDelegate(this.OnEmitEvent);
        }

        public const string kEventName = "PlaylinkReadyStatusChangedEvent";

        public const ulong kEventID = 909727124842134420;

        /// <summary>
        /// Delegate type of OnEvent for this object
        /// </summary>
        /// <param name="_evt">The event itself sending the notification</param>
        public delegate void OnEmitEventDelegate(PlaylinkReadyStatusChangedEvent _evt);
        public static event OnEmitEventDelegate OnEvent;

		private void OnEmitEvent(EventBase _evt)
		{
			// Skips the call when no handler is attached; handlers get this, typed, rather than
			// the _evt argument.
			if(OnEvent != null)
				OnEvent.Invoke(this);
		}
		
        public int PlayerUid;
        public bool ReadyStatus;
    }
}
