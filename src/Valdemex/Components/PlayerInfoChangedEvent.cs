namespace Valdemex.Components
{
    using System;

    /// <summary>
    /// Sent when a player's details change. PlayerUid names the player and is 0 until set, since
    /// the constructor leaves it untouched.
    /// </summary>
    public class PlayerInfoChangedEvent : GamePlayEventBase
    {
        public PlayerInfoChangedEvent() : base(PlayerInfoChangedEvent.kEventID)
        {
			this.OnEventImpl += new EventBase.OnEventDelegate(this.OnEmitEvent);
        }

        public const string kEventName = "PlayerInfoChangedEvent";

        public const ulong kEventID = 909727126521356640;

        /// <summary>
        /// Delegate type of OnEvent for this object
        /// </summary>
        /// <param name="_evt">The event itself sending the notification</param>
        public delegate void OnEmitEventDelegate(PlayerInfoChangedEvent _evt);
        public static event OnEmitEventDelegate OnEvent;

		private void OnEmitEvent(EventBase _evt)
		{
			if(OnEvent != null)
				OnEvent.Invoke(this);
		}
		
        public int PlayerUid;
    }
}
