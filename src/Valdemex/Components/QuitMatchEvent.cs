/*
 * Signals quitting a match, with an Option string, and forwards it to static OnEvent subscribers
 * when the base raises OnEventImpl; both constructors pass kEventID to the base and wire
 * OnEmitEvent.
 */
namespace Valdemex.Components
{
    using System;

    public class QuitMatchEvent : GamePlayEventBase
    {
        public QuitMatchEvent() : base(QuitMatchEvent.kEventID)
        {
            this.Option = System.String.Empty;
			this.OnEventImpl += new EventBase.OnEventDelegate(this.OnEmitEvent);
        }

        public QuitMatchEvent(System.String _Option) : base(QuitMatchEvent.kEventID)
        {
            // Option first gets the empty default, then the argument replaces it, so passing null
            // leaves Option null rather than empty.
            this.Option = System.String.Empty;
            this.Option = _Option;
			this.OnEventImpl += new EventBase.OnEventDelegate(this.OnEmitEvent);
        }

        public const string kEventName = "QuitMatchEvent";

        public const ulong kEventID = 909727126298977343;

        /// <summary>
        /// Delegate type of OnEvent for this object
        /// </summary>
        /// <param name="_evt">The event itself sending the notification</param>
        public delegate void OnEmitEventDelegate(QuitMatchEvent _evt);
        public static event OnEmitEventDelegate OnEvent;

		private void OnEmitEvent(EventBase _evt)
		{
			if(OnEvent != null)
				OnEvent.Invoke(this);
		}
		
        /// <summary>
        /// The attribute's empty-string default matches what the parameterless constructor assigns.
        /// </summary>
        [EventProperty(DefaultValue = "", Init = 0)]
        public System.String Option;

        public void Log()
        {
        }

    }
}
