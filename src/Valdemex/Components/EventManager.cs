/*
 * Builds a 64-bit event identity from a category code and a name checksum, and dispatches events
 * either at once or queued until the next update. Each EventBase carries its ID, sender and
 * parameters. Emit calls handlers attached to that instance, then hands the event to the
 * EventManager singleton, which calls every delegate subscribed to the same ID. Each category
 * subclass adds its own code to IDs it builds from names. PushEvent stores events per ID, and
 * EventManager.Update sends and clears them, holding back pushes made during the flush until the
 * following update.
 */
using System;
using System.Collections.Generic;
using Valdemex.Util;
using System.Security.Cryptography;

namespace Valdemex.Components
{
    public class EventBase : System.IDisposable
    {
        /// <summary>
        /// GetEventCatetoryIdByName returns this for unknown names; all bits are set, so it equals
        /// no category constant.
        /// </summary>
        public const uint kInvalidEvent = 0xffffffff;

        public delegate void EventDelegate (EventBase _data);

		public delegate void OnEventDelegate(EventBase _evt);

		public const uint kAnimationPlayEventCategory = 0xCB00000;
		public const uint kReservedEventCategory = 0xAA00000;
		public const uint kSysemEventCategory = 0xBA00000;
		public const uint kGamePlayEventCategory = 0xCA00000;
		public const uint kNetworkEventCategory = 0xDA00000;
		public const uint kIOEventCategory = 0xEA00000;
		public const uint kTrackEventCategory = 0xFF00000;
		public const uint kUIEventCategory = 0xFA00000;
		public const uint kAchievementEventCategory = 0xEB00000;

        public const string kTrackingEventIDExceptionKey = "DuplicatedEventID";
        public ulong ID { get; private set; }
        public string EventName { get; private set; }
        public object Sender { get; private set; }
        public object[] Parameters { get; set; }

        /// <summary>
        /// Counts emits in progress on this instance. Emit only dispatches while it is zero, so a
        /// handler that emits the same event object again is ignored instead of recursing.
        /// </summary>
        ushort EmitLockCount;

        public EventBase()
        {
            EventName = "EventBase";
            // The parameterless event has the fixed name "EventBase" in the reserved category, so
            // all such instances share one ID.
            ID = CreateEventIDFromName(EventName,kReservedEventCategory);
            CheckEvent(ID, this);
        }
        public EventBase(ulong _id)
        {
            CheckEvent(_id, this);
            ID = _id;
        }
        public EventBase(ulong _id, object _sender)
        {
            CheckEvent(_id, this);
            ID = _id;
            Sender = _sender;
        }

		protected event OnEventDelegate OnEventImpl;
		public virtual void Emit()
		{
			if( EmitLockCount == 0 )
			{
				// Instance handlers run before the broadcast to ID subscribers. The finally clears
				// the lock even when a handler throws, so the event can be emitted again
				// afterwards.
				try
				{
					EmitLockCount++;
					if(OnEventImpl != null)
					{
						OnEventImpl(this);
					}
					Valdemex.Util.SimpleSingleton<EventManager>.Instance.BroadcastEvent(this);
				}
				finally
				{
					EmitLockCount--;
				}
			}
		}

        private static Dictionary<ulong, EventBase> sEventPool = new Dictionary<ulong, EventBase>();

        private static bool CheckEvent(ulong _id, EventBase _self)
        {
            return true;
        }

        /// <summary>
        /// The category fills the upper 32 bits and the name checksum the lower 32. For example,
        /// category 0xBA00000 with checksum 0x12345678 gives 0x0BA0000012345678. Equal names in one
        /// category give the same ID.
        /// </summary>
        public static ulong CreateEventIDFromName(string _eventName,uint catetoryId)
        {
            uint eventId = Crc32.Compute(_eventName);
            ulong eventFinalId = catetoryId;
            eventFinalId<<=32;
            eventFinalId+=eventId;
            return eventFinalId;
        }
        public static string GetEventCatetory(ulong _eventId)
        {
            // Shifting out the low 32 bits leaves the category, which always fits in a uint, so
            // the conversion cannot overflow. In the example above, 0x0BA0000012345678 gives
            // 0xBA00000, named SystemEvent; codes with no case give InvalidEvent.
            uint cID = System.Convert.ToUInt32(_eventId>>32);
            switch(cID)
            {
                case kReservedEventCategory:
                    return "SystemReserved";
                case kSysemEventCategory:
                    return "SystemEvent";
                case kGamePlayEventCategory:
                    return "GamePlayEvent";
                case kNetworkEventCategory:
                    return "NetworkEvent";
                case kIOEventCategory:
                    return "IOEvent";
                case kTrackEventCategory:
                    return "TrackEvent";
                case kAnimationPlayEventCategory:
                    return "AnimationPlayEvent";
                case kUIEventCategory:
                    return "UIEvent";
                default:
                    return "InvalidEvent";
            }
        }

        public static uint GetEventCatetoryIdByName(string name)
        {
            // Matches the exact class names of the category subclasses below; any other string,
            // including a namespace-qualified name, returns kInvalidEvent.
            switch(name)
            {
                case "SystemEventBase":
                    return kSysemEventCategory;
                case "GamePlayEventBase":
                    return kGamePlayEventCategory;
                case "NetworkEventBase":
                    return kNetworkEventCategory;
                case "IOEventBase":
                    return kIOEventCategory;
                case "TrackEventBase":
                    return kTrackEventCategory;
                case "AnimationPlayEventBase":
                    return kAnimationPlayEventCategory;
                case "UIEventBase":
                    return kUIEventCategory;
                case "AchievementEventBase":
                    return kAchievementEventCategory;
                default:
                    return kInvalidEvent;
            }
        }
        
        public void Dispose ()
        {
            // Drops the sender and parameter references and zeroes ID, so the event no longer
            // carries the ID it was built with.
            Sender = null;
            Parameters = null;
            ID = 0;
        }
    }

    public class SystemEventBase : EventBase
    {
        public const uint kCategorID = EventBase.kSysemEventCategory;
        
        public SystemEventBase (ulong _id) : base(_id)
        {
            
        }
        /// <summary>
        /// Builds the ID from the name in the system category, so new SystemEventBase("X") and new
        /// GamePlayEventBase("X") get different IDs.
        /// </summary>
        public SystemEventBase (string _eventName) : base(CreateEventIDFromName(_eventName,kCategorID))
        {
            
        }
        public SystemEventBase () : base(kReservedEventCategory)
        {
            
        }
    }

    public class AnimationPlayEventBase :EventBase
    {
        public const uint kCategorID = EventBase.kAnimationPlayEventCategory;
        public AnimationPlayEventBase (ulong _id) : base(_id)
        {
            
        }
        public AnimationPlayEventBase (string _eventName) : base(CreateEventIDFromName(_eventName,kCategorID))
        {
            
        }
        public AnimationPlayEventBase () : base(kReservedEventCategory)
        {
            
        }
    }


    public class GamePlayEventBase : EventBase
    {
        public const uint kCategorID = EventBase.kGamePlayEventCategory;
        public GamePlayEventBase (ulong _id) : base(_id)
        {
            
        }
        public GamePlayEventBase (string _eventName) : base(CreateEventIDFromName(_eventName,kCategorID))
        {
            
        }
        public GamePlayEventBase () : base(kReservedEventCategory)
        {
            
        }
    }

    public class NetworkEventBase : EventBase
    {
        public const uint kCategorID = EventBase.kNetworkEventCategory;
        public NetworkEventBase(ulong _id) : base(_id)
        {

        }
        public NetworkEventBase (string _eventName) : base(CreateEventIDFromName(_eventName,kCategorID))
        {
            
        }
        public NetworkEventBase () : base(kReservedEventCategory)
        {
            
        }
    }


    public class IOEventBase : EventBase
    {
        public const uint kCategorID = EventBase.kIOEventCategory;
        public IOEventBase (ulong _id) : base(_id)
        {
            
        }
        public IOEventBase (string _eventName) : base(CreateEventIDFromName(_eventName,kCategorID))
        {
            
        }
        public IOEventBase () : base(kReservedEventCategory)
        {
            
        }
    }

    public class TrackEventBase : EventBase
    {
        public const uint kCategorID = EventBase.kTrackEventCategory;
        public TrackEventBase (ulong _id) : base(_id)
        {
            
        }
        public TrackEventBase (string _eventName) : base(CreateEventIDFromName(_eventName,kCategorID))
        {
            
        }
        public TrackEventBase () : base(kReservedEventCategory)
        {
            
        }
    }

    public class UIEventBase : EventBase
    {
        public const uint kCategorID = EventBase.kUIEventCategory;
        public UIEventBase (ulong _id) : base(_id)
        {
            
        }
        public UIEventBase (string _eventName) : base(CreateEventIDFromName(_eventName,kCategorID))
        {
            
        }
        public UIEventBase () : base(kUIEventCategory)
        {
            
        }
    }

    public class EventManager : SimpleSingleton<EventManager>
    {
        /// <summary>
        /// Delegates keyed by event ID. The HashSet keeps one entry per delegate, so subscribing
        /// the same delegate twice calls it once.
        /// </summary>
        private Dictionary<ulong, HashSet<EventBase.EventDelegate>> m_subscribers;
        /// <summary>
        /// Events queued by PushEvent, one list per ID, flushed in Update.
        /// </summary>
        private Dictionary<ulong, List<EventBase>> m_eventPool;
        /// <summary>
        /// True while Update is walking EventPool; PushEvent checks it so that it does not change
        /// the dictionary or a list while they are being enumerated.
        /// </summary>
        private bool IsUpdateing;
        private List<EventBase> PendingPushEvents = new List<EventBase>();

        public EventManager()
        {
            ClassNameTag = "EventManager";
        }

        private Dictionary<ulong, HashSet<EventBase.EventDelegate>> Subscribers
        {
            get
            {
                if (m_subscribers == null)
                {
                    m_subscribers = new Dictionary<ulong, HashSet<EventBase.EventDelegate>>();
                }
                return m_subscribers;
            }
        }

        private Dictionary<ulong, List<EventBase>> EventPool
        {
            get
            {
                if (m_eventPool == null)
                {
                    m_eventPool = new Dictionary<ulong, List<EventBase>>();
                }
                return m_eventPool;
            }
        }

        private List<EventBase> GetPendingEvents(EventBase _event)
        {
            // Linear scan over EventPool keys; returns null when no list exists yet for the
            // event's ID.
            foreach (KeyValuePair<ulong, List<EventBase>> pair in EventPool)
            {
                if (pair.Key == _event.ID)
                {
                    return pair.Value;
                }
            }
            return null;
        }

        protected override void OnAwake()
        {
            Singleton<RootScript>.Instance.Register(ClassNameTag, this);
        }

        public HashSet<EventBase.EventDelegate> GetEventCallbacks(ulong _event)
        {
            // Returns the callback set for the ID, or null when nobody has subscribed; callers
            // treat null as no subscribers.
            foreach (KeyValuePair<ulong, HashSet<EventBase.EventDelegate>> pair in Subscribers)
            {
                if (pair.Key == _event)
                {
                    return pair.Value;
                }
            }
            return null;
        }

        [Obsolete("Please use EventName += EventCallback instead of subscribe")]
        public void Subscribe(EventBase _event, EventBase.EventDelegate _callback)
        {
            HashSet<EventBase.EventDelegate> callbacks = GetEventCallbacks(_event.ID);
            if (callbacks == null)
            {
                // The first subscriber for an ID creates its set; later ones add to it.
                callbacks = new HashSet<EventBase.EventDelegate>();
                Subscribers.Add(_event.ID, callbacks);
            }
            callbacks.Add(_callback);
        }

        [Obsolete("Please use EventName -= EventCallback instead of subscribe")]
        public void Unsubscribe(EventBase _event, EventBase.EventDelegate _callback)
        {
            HashSet<EventBase.EventDelegate> callbacks = GetEventCallbacks(_event.ID);
            if (callbacks != null && _callback != null)
            {
                callbacks.Remove(_callback);
            }
        }

        [Obsolete("Please use EventName.Emit() method directly")]
        public void SendEvents(List<EventBase> events)
        {
            foreach (EventBase evt in events)
            {
                SendEvent(evt);
            }
        }

        [Obsolete("Please use EventName.Emit() method directly")]
        public bool SendEvent(EventBase _data)
        {
            _data.Emit();
            return true;
        }

        public bool BroadcastEvent(EventBase _data)
        {
            HashSet<EventBase.EventDelegate> callbacks = GetEventCallbacks(_data.ID);
            // False means no set exists for the ID; an existing but empty set still returns true.
            if (callbacks == null)
            {
                return false;
            }
            // Dispatch walks a copy, so a callback that subscribes or unsubscribes during the
            // broadcast changes the set without breaking this loop; those changes take effect on
            // the next broadcast.
            EventBase.EventDelegate[] callbackArray = new EventBase.EventDelegate[callbacks.Count];
            callbacks.CopyTo(callbackArray);
            if (callbackArray != null)
            {
                foreach (EventBase.EventDelegate callback in callbackArray)
                {
                    callback(_data);
                }
                return true;
            }
            return false;
        }

        public void PushEvent(EventBase _data)
        {
            // During a flush the event waits in PendingPushEvents instead. Otherwise it joins the
            // list for its ID, which is created on first use.
            if (IsUpdateing)
            {
                PendingPushEvent(_data);
                return;
            }
            List<EventBase> pending = GetPendingEvents(_data);
            if (pending == null)
            {
                pending = new List<EventBase>();
                EventPool.Add(_data.ID, pending);
            }
            pending.Add(_data);
        }

        private void PendingPushEvent(EventBase _data)
        {
            PendingPushEvents.Add(_data);
        }

        public override void Update()
        {
            IsUpdateing = true;
            // Events go out list by list, and within a list in push order. Each list is cleared
            // but kept for reuse, and a handler that pushes more events sends them to
            // PendingPushEvents.
            foreach (KeyValuePair<ulong, List<EventBase>> pair in EventPool)
            {
                if (pair.Value.Count != 0)
                {
                    foreach (EventBase evt in pair.Value)
                    {
                        SendEvent(evt);
                    }
                    pair.Value.Clear();
                }
            }
            IsUpdateing = false;
            // With IsUpdateing cleared, these pushes land in EventPool and are sent on the next
            // Update, not this one.
            if (PendingPushEvents.Count > 0)
            {
                foreach (EventBase evt in PendingPushEvents)
                {
                    PushEvent(evt);
                }
                PendingPushEvents.Clear();
            }
        }
    }
}
