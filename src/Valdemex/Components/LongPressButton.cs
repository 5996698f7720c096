/*
 * Eight gameplay event types share one pattern: each passes a fixed numeric ID to
 * GamePlayEventBase and exposes a static OnEvent. The constructor hooks the base OnEventImpl to a
 * private relay, so emitting any instance forwards that instance, typed as its own class, to every
 * OnEvent subscriber. Only OnSyncRewardJumpInCompleteEvent carries data, IsSucceed; the others
 * signal occurrence alone. Because OnEvent is static, a handler receives every instance's
 * emissions until removed with -=.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Valdemex.Components
{
	public class OnSyncRewardJumpInCompleteEvent : GamePlayEventBase
	{
		/// <summary>
		/// Typed to the concrete event so handlers read IsSucceed without casting.
		/// </summary>
		public delegate void OnEmitEventDelegate(OnSyncRewardJumpInCompleteEvent _evt);

		public const string kEventName = "OnSyncRewardJumpInCompleteEvent";

		/// <summary>
		/// The constructor passes this literal to the base rather than the constant, so both must
		/// change together.
		/// </summary>
		public const ulong kEventID = 909727126003595947uL;

		/// <summary>
		/// Defaults to false; set before emitting, read by OnEvent handlers.
		/// </summary>
		public bool IsSucceed
		{
			get;
			set;
		}

		public OnSyncRewardJumpInCompleteEvent()
			: base(909727126003595947uL)
		{
			// Each instance subscribes its own relay, linking base emission to the static event.
			base.OnEventImpl += new EventBase.OnEventDelegate(OnEmitEvent);
		}

		public static event OnEmitEventDelegate OnEvent;

		/// <summary>
		/// The base argument is unused; handlers get this instance instead.
		/// </summary>
		private void OnEmitEvent(EventBase _evt)
		{
			// With no subscribers, emitting does nothing.
			if (OnSyncRewardJumpInCompleteEvent.OnEvent != null)
			{
				OnSyncRewardJumpInCompleteEvent.OnEvent(this);
			}
		}
	}

	/// <summary>
	/// No payload; handlers learn only that the sync happened.
	/// </summary>
	public class SyncThemePickerDataEvent : GamePlayEventBase
	{
		public delegate void OnEmitEventDelegate(SyncThemePickerDataEvent _evt);

		public const string kEventName = "SyncThemePickerDataEvent";

		/// <summary>
		/// Must match the literal passed to the base below.
		/// </summary>
		public const ulong kEventID = 909727127330233460uL;

		public SyncThemePickerDataEvent()
			: base(909727127330233460uL)
		{
			base.OnEventImpl += new EventBase.OnEventDelegate(OnEmitEvent);
		}

		public static event OnEmitEventDelegate OnEvent;

		private void OnEmitEvent(EventBase _evt)
		{
			if (SyncThemePickerDataEvent.OnEvent != null)
			{
				SyncThemePickerDataEvent.OnEvent(this);
			}
		}
	}

	/// <summary>
	/// No payload; handlers must query the status elsewhere.
	/// </summary>
	public class HotspotStatusChangedEvent : GamePlayEventBase
	{
		public delegate void OnEmitEventDelegate(HotspotStatusChangedEvent _evt);

		public const string kEventName = "HotspotStatusChangedEvent";

		public const ulong kEventID = 909727128139874194uL;

		public HotspotStatusChangedEvent()
			: base(909727128139874194uL)
		{
			base.OnEventImpl += new EventBase.OnEventDelegate(OnEmitEvent);
		}

		public static event OnEmitEventDelegate OnEvent;

		private void OnEmitEvent(EventBase _evt)
		{
			if (HotspotStatusChangedEvent.OnEvent != null)
			{
				HotspotStatusChangedEvent.OnEvent(this);
			}
		}
	}

	/// <summary>
	/// Same relay pattern as above; no payload.
	/// </summary>
	public class GameReadyEvent : GamePlayEventBase
	{
		public delegate void OnEmitEventDelegate(GameReadyEvent _evt);

		public const string kEventName = "GameReadyEvent";

		public const ulong kEventID = 909727126492128331uL;

		public GameReadyEvent()
			: base(909727126492128331uL)
		{
			base.OnEventImpl += new EventBase.OnEventDelegate(OnEmitEvent);
		}

		public static event OnEmitEventDelegate OnEvent;

		private void OnEmitEvent(EventBase _evt)
		{
			if (GameReadyEvent.OnEvent != null)
			{
				GameReadyEvent.OnEvent(this);
			}
		}
	}

	/// <summary>
	/// Same relay pattern; handlers get only the instance.
	/// </summary>
	public class GameStartEvent : GamePlayEventBase
	{
		public delegate void OnEmitEventDelegate(GameStartEvent _evt);

		public const string kEventName = "GameStartEvent";

		public const ulong kEventID = 909727126975947629uL;

		public GameStartEvent()
			: base(909727126975947629uL)
		{
			base.OnEventImpl += new EventBase.OnEventDelegate(OnEmitEvent);
		}

		public static event OnEmitEventDelegate OnEvent;

		private void OnEmitEvent(EventBase _evt)
		{
			if (GameStartEvent.OnEvent != null)
			{
				GameStartEvent.OnEvent(this);
			}
		}
	}

	/// <summary>
	/// Same relay pattern; no payload.
	/// </summary>
	public class MenuShowReadyEvent : GamePlayEventBase
	{
		public delegate void OnEmitEventDelegate(MenuShowReadyEvent _evt);

		public const string kEventName = "MenuShowReadyEvent";

		public const ulong kEventID = 909727128485254089uL;

		public MenuShowReadyEvent()
			: base(909727128485254089uL)
		{
			base.OnEventImpl += new EventBase.OnEventDelegate(OnEmitEvent);
		}

		public static event OnEmitEventDelegate OnEvent;

		private void OnEmitEvent(EventBase _evt)
		{
			if (MenuShowReadyEvent.OnEvent != null)
			{
				MenuShowReadyEvent.OnEvent(this);
			}
		}
	}

	/// <summary>
	/// Same relay pattern; no payload.
	/// </summary>
	public class MenuReadyEvent : GamePlayEventBase
	{
		public delegate void OnEmitEventDelegate(MenuReadyEvent _evt);

		public const string kEventName = "MenuReadyEvent";

		public const ulong kEventID = 909727127463461501uL;

		public MenuReadyEvent()
			: base(909727127463461501uL)
		{
			base.OnEventImpl += new EventBase.OnEventDelegate(OnEmitEvent);
		}

		public static event OnEmitEventDelegate OnEvent;

		private void OnEmitEvent(EventBase _evt)
		{
			if (MenuReadyEvent.OnEvent != null)
			{
				MenuReadyEvent.OnEvent(this);
			}
		}
	}

	/// <summary>
	/// Same relay pattern; no payload.
	/// </summary>
	public class PreloadReadyEvent : GamePlayEventBase
	{
		public delegate void OnEmitEventDelegate(PreloadReadyEvent _evt);

		public const string kEventName = "PreloadReadyEvent";

		public const ulong kEventID = 909727127649869934uL;

		public PreloadReadyEvent()
			: base(909727127649869934uL)
		{
			base.OnEventImpl += new EventBase.OnEventDelegate(OnEmitEvent);
		}

		public static event OnEmitEventDelegate OnEvent;

		private void OnEmitEvent(EventBase _evt)
		{
			// Skipped silently when no handler is attached.
			if (PreloadReadyEvent.OnEvent != null)
			{
				PreloadReadyEvent.OnEvent(this);
			}
		}
	}
}
