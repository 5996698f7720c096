/*
 * Announces that a theme was unlocked, carrying the UNO.Theme_Enum value, and relays it to static
 * OnEvent subscribers after the base raises OnEventImpl, which each constructor links to
 * OnEmitEvent.
 */
namespace Valdemex.Components
{
    using System;

    public class UnlockThemeEvent : GamePlayEventBase
    {
        public UnlockThemeEvent() : base(UnlockThemeEvent.kEventID)
        {
            this.ThemeUnlocked = UNO.Theme_Enum.None;
			this.OnEventImpl += new EventBase.OnEventDelegate(this.OnEmitEvent);
        }

        public UnlockThemeEvent(UNO.Theme_Enum _ThemeUnlocked) : base(UnlockThemeEvent.kEventID)
        {
            this.ThemeUnlocked = UNO.Theme_Enum.None;
            // None is assigned first, then overwritten, so the stored theme is exactly the
            // argument.
            this.ThemeUnlocked = _ThemeUnlocked;
			this.OnEventImpl += new EventBase.OnEventDelegate(this.OnEmitEvent);
        }

        public const string kEventName = "UnlockThemeEvent";

        public const ulong kEventID = 909727125051701113;

        /// <summary>
        /// Delegate type of OnEvent for this object
        /// </summary>
        /// <param name="_evt">The event itself sending the notification</param>
        public delegate void OnEmitEventDelegate(UnlockThemeEvent _evt);
        /// <summary>
        /// Static and shared by all instances, so handlers must read ThemeUnlocked from the passed
        /// event.
        /// </summary>
        public static event OnEmitEventDelegate OnEvent;

		private void OnEmitEvent(EventBase _evt)
		{
			if(OnEvent != null)
				OnEvent.Invoke(this);
		}
		
        [EventProperty(DefaultValue = UNO.Theme_Enum.None, Init = 0)]
        public UNO.Theme_Enum ThemeUnlocked;
    }
}
