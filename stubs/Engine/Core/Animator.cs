// Stand-in for UnityEngine.Animator, RuntimeAnimatorController, AnimatorStateInfo and StateMachineBehaviour.
// No clip is played: the animator runs its controller's state machine on simulated time. Triggers, bools,
// ints and floats and Play move its state by name; a state lasts its length, then goes to its "next" state;
// its state-machine behaviours get OnStateEnter/OnStateUpdate/OnStateExit; its clip events are sent as messages.
//
// A controller is described in the prefab (or as an asset, see Resources.cs), e.g.
//   { "type": "Animator", "fields": { "runtimeAnimatorController": {
//       "defaultState": "Idle",
//       "states": [ { "name": "Idle", "loop": true },
//                   { "name": "Deal", "length": 0.5, "next": "Idle", "behaviours": ["GallaNix.DealCardBehaviour"],
//                     "events": [ { "time": 0.5, "function": "setFinished" } ] } ],
//       "transitions": [ { "from": "", "trigger": "deal", "to": "Deal" },
//                        { "from": "Idle", "bool": "InPile", "value": false, "to": "Out" } ] } } }
// A transition "from" "" (or "Any") leaves any state; its conditions: a trigger (consumed), a bool with its
// value, an exit time (normalized). With no states described, a trigger goes to the state of that name
// (length 1 s) and back to the entry state after it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }
    public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2 }

    [Serializable]
    public class AnimatorState
    {
        public string name = "";
        public string tag = "";
        public float length = 1f;
        public float speed = 1f;
        public bool loop;
        public string next = "";
        public string[] behaviours = new string[0];
        public AnimationEvent[] events = new AnimationEvent[0];
    }

    [Serializable]
    public class AnimatorTransition
    {
        public string from = "";
        public string to = "";
        public string trigger = "";
        public string @bool = "";
        public bool value = true;
        public float exitTime = -1f;
    }

    [Serializable]
    public class AnimationEvent
    {
        public float time;
        public string functionName = "";
        public string function { get { return functionName; } set { functionName = value; } }
        public string stringParameter = "";
        public float floatParameter;
        public int intParameter;
        public Object objectReferenceParameter;
    }

    public class RuntimeAnimatorController : Object
    {
        public string defaultState = "";
        public List<AnimatorState> states = new List<AnimatorState>();
        public List<AnimatorTransition> transitions = new List<AnimatorTransition>();
    }

    public struct AnimatorStateInfo
    {
        internal string m_Name;
        internal string m_Tag;
        internal float m_Length;
        internal float m_NormalizedTime;
        internal float m_Speed;
        internal bool m_Loop;

        public bool IsName(string name) { return name == m_Name || name == "Base Layer." + m_Name; }
        public bool IsTag(string tag) { return tag == m_Tag; }
        public int shortNameHash { get { return Animator.StringToHash(m_Name); } }
        public int fullPathHash { get { return Animator.StringToHash("Base Layer." + m_Name); } }
        public int nameHash { get { return fullPathHash; } }
        public int tagHash { get { return Animator.StringToHash(m_Tag ?? ""); } }
        public float length { get { return m_Length; } }
        public float normalizedTime { get { return m_NormalizedTime; } }
        public float speed { get { return m_Speed; } }
        /// <summary>
        /// Fixed at 1 here, whereas Unity gives the value of the state's speed multiplier
        /// parameter.
        /// </summary>
        public float speedMultiplier { get { return 1f; } }
        public bool loop { get { return m_Loop; } }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateIK(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateMachineEnter(Animator animator, int stateMachinePathHash) { }
        public virtual void OnStateMachineExit(Animator animator, int stateMachinePathHash) { }
    }

    public sealed class Animator : Behaviour
    {
        [SerializeField] RuntimeAnimatorController m_Controller;
        [SerializeField] float m_Speed = 1f;
        [SerializeField] AnimatorUpdateMode m_UpdateMode;
        [SerializeField] bool m_ApplyRootMotion;
        [SerializeField] AnimatorCullingMode m_CullingMode;
        [NonSerialized] readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        [NonSerialized] readonly Dictionary<string, int> m_Ints = new Dictionary<string, int>();
        [NonSerialized] readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
        [NonSerialized] readonly List<string> m_Triggers = new List<string>();
        [NonSerialized] readonly Dictionary<string, StateMachineBehaviour[]> m_Behaviours = new Dictionary<string, StateMachineBehaviour[]>();
        [NonSerialized] string m_State;
        [NonSerialized] float m_Time;
        [NonSerialized] string m_Pending;
        [NonSerialized] float m_PendingTime;

        public RuntimeAnimatorController runtimeAnimatorController { get { return m_Controller; } set { m_Controller = value; m_State = null; m_Behaviours.Clear(); } }
        public float speed { get { return m_Speed; } set { m_Speed = value; } }
        public AnimatorUpdateMode updateMode { get { return m_UpdateMode; } set { m_UpdateMode = value; } }
        /// <summary>
        /// This is only stored. Nothing here moves the transform, whereas Unity applies the clips'
        /// root motion when it is set.
        /// </summary>
        public bool applyRootMotion { get { return m_ApplyRootMotion; } set { m_ApplyRootMotion = value; } }
        public AnimatorCullingMode cullingMode { get { return m_CullingMode; } set { m_CullingMode = value; } }
        public bool keepAnimatorControllerStateOnDisable { get; set; }
        public bool isInitialized { get { return m_State != null; } }
        public int layerCount { get { return 1; } }

        // ---- parameters ----
        public void SetTrigger(string name) { if (!m_Triggers.Contains(name)) m_Triggers.Add(name); }
        public void ResetTrigger(string name) { m_Triggers.Remove(name); }
        public void SetBool(string name, bool value) { m_Bools[name] = value; }
        public bool GetBool(string name) { return m_Bools.TryGetValue(name, out bool v) && v; }
        public void SetInteger(string name, int value) { m_Ints[name] = value; }
        public int GetInteger(string name) { return m_Ints.TryGetValue(name, out int v) ? v : 0; }
        public void SetFloat(string name, float value) { m_Floats[name] = value; }
        /// <summary>
        /// dampTime and deltaTime are ignored and the value is set at once, unlike Unity, which
        /// moves it toward the target over dampTime.
        /// </summary>
        public void SetFloat(string name, float value, float dampTime, float deltaTime) { m_Floats[name] = value; }
        public float GetFloat(string name) { return m_Floats.TryGetValue(name, out float v) ? v : 0f; }

        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name ?? ""))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            return (int)(crc ^ 0xFFFFFFFF);
        }

        // ---- states ----
        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
        public void Play(string stateName, int layer, float normalizedTime)
        {
            m_Pending = stateName;
            m_PendingTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
        }

        /// <summary>
        /// The duration is ignored and the state switches outright at the next update, whereas
        /// Unity blends the two states over that duration with IsInTransition true meanwhile.
        /// </summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration) { Play(stateName); }
        public void Rebind() { m_State = null; m_Time = 0f; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            EnsureState();
            return Info(m_State, m_Time);
        }

        public bool IsInTransition(int layerIndex) { return false; }

        // No state ever blends into another here (IsInTransition is false), so, as outside a transition,
        // there is no next state.
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }

        public T GetBehaviour<T>() where T : StateMachineBehaviour
        {
            return States.SelectMany(s => BehavioursOf(s.name)).OfType<T>().FirstOrDefault();
        }

        public T[] GetBehaviours<T>() where T : StateMachineBehaviour
        {
            return States.SelectMany(s => BehavioursOf(s.name)).OfType<T>().ToArray();
        }

        IEnumerable<AnimatorState> States { get { return m_Controller != null ? m_Controller.states : Enumerable.Empty<AnimatorState>(); } }
        bool Described { get { return m_Controller != null && m_Controller.states.Count > 0; } }

        AnimatorState StateOf(string name)
        {
            return States.FirstOrDefault(s => s.name == name) ?? new AnimatorState { name = name ?? "" };
        }

        AnimatorStateInfo Info(string name, float time)
        {
            AnimatorState s = StateOf(name);
            return new AnimatorStateInfo
            {
                m_Name = s.name, m_Tag = s.tag, m_Length = s.length, m_Speed = s.speed, m_Loop = s.loop,
                m_NormalizedTime = s.length > 0f ? time / s.length : 1f
            };
        }

        StateMachineBehaviour[] BehavioursOf(string state)
        {
            if (m_Behaviours.TryGetValue(state ?? "", out StateMachineBehaviour[] list)) return list;
            list = StateOf(state).behaviours.Select(n =>
            {
                Type t = TypeFinder.Find(n);
                if (t == null) { Debug.LogError("Animator: unknown StateMachineBehaviour '" + n + "'"); return null; }
                return (StateMachineBehaviour)ScriptableObject.CreateInstance(t);
            }).Where(b => b != null).ToArray();
            return m_Behaviours[state ?? ""] = list;
        }

        string EntryState
        {
            get
            {
                if (m_Controller == null) return "";
                if (!string.IsNullOrEmpty(m_Controller.defaultState)) return m_Controller.defaultState;
                return m_Controller.states.Count > 0 ? m_Controller.states[0].name : "";
            }
        }

        void EnsureState()
        {
            if (m_State != null) return;
            Enter(EntryState, 0f);
        }

        void Enter(string state, float normalizedTime)
        {
            m_State = state;
            m_Time = normalizedTime * StateOf(state).length;
            foreach (StateMachineBehaviour b in BehavioursOf(state))
            {
                try { b.OnStateEnter(this, Info(state, m_Time), 0); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        void Switch(string to, float normalizedTime)
        {
            string from = m_State;
            AnimatorStateInfo info = Info(from, m_Time);
            foreach (StateMachineBehaviour b in BehavioursOf(from))
            {
                try { b.OnStateExit(this, info, 0); }
                catch (Exception e) { Debug.LogException(e); }
            }
            if (!Object.Alive(this)) return;
            Enter(to, normalizedTime);
        }

        // One evaluation of the state machine, dt seconds on.
        void Tick(float dt)
        {
            EnsureState();
            if (m_Pending != null)
            {
                string p = m_Pending;
                m_Pending = null;
                Switch(p, m_PendingTime);
            }
            if (Described) FollowTransitions();
            else if (m_Triggers.Count > 0)
            {
                string t = m_Triggers[0];
                m_Triggers.RemoveAt(0);
                Switch(t, 0f);
            }
            if (!Object.Alive(this) || !isActiveAndEnabled) return;

            AnimatorState s = StateOf(m_State);
            float before = m_Time;
            m_Time += dt * m_Speed * s.speed;
            foreach (AnimationEvent e in s.events)
                if (Crossed(e.time, before, m_Time, s)) Fire(e);
            if (!Object.Alive(this)) return;
            foreach (StateMachineBehaviour b in BehavioursOf(m_State))
            {
                try { b.OnStateUpdate(this, Info(m_State, m_Time), 0); }
                catch (Exception e) { Debug.LogException(e); }
            }
            if (!s.loop && m_Time >= s.length)
            {
                if (!string.IsNullOrEmpty(s.next)) Switch(s.next, 0f);
                else if (!Described && m_State != EntryState) Switch(EntryState, 0f);
            }
        }

        static bool Crossed(float at, float before, float now, AnimatorState s)
        {
            if (!s.loop || s.length <= 0f) return before < at && at <= now || (before == 0f && at == 0f && now > 0f);
            for (float k = (float)Math.Floor(before / s.length); k * s.length <= now; k++)
            {
                float t = k * s.length + at;
                if (before < t && t <= now) return true;
            }
            return false;
        }

        void Fire(AnimationEvent e)
        {
            object arg = !string.IsNullOrEmpty(e.stringParameter) ? e.stringParameter
                : e.objectReferenceParameter != null ? e.objectReferenceParameter
                : e.intParameter != 0 ? e.intParameter
                : e.floatParameter != 0f ? (object)e.floatParameter : null;
            gameObject.SendMessage(e.functionName, arg, SendMessageOptions.DontRequireReceiver);
        }

        void FollowTransitions()
        {
            float normalized = Info(m_State, m_Time).normalizedTime;
            foreach (AnimatorTransition t in m_Controller.transitions)
            {
                bool any = string.IsNullOrEmpty(t.from) || t.from == "Any";
                if (!any && t.from != m_State) continue;
                if (any && t.to == m_State) continue;
                if (!string.IsNullOrEmpty(t.trigger) && !m_Triggers.Contains(t.trigger)) continue;
                if (!string.IsNullOrEmpty(t.@bool) && GetBool(t.@bool) != t.value) continue;
                if (t.exitTime >= 0f && normalized < t.exitTime) continue;
                if (!string.IsNullOrEmpty(t.trigger)) m_Triggers.Remove(t.trigger);
                Switch(t.to, 0f);
                return;
            }
        }

        // Called by the engine loop every frame while enabled.
        void Update()
        {
            // AnimatePhysics is stepped here in Update with scaled time, whereas Unity steps such
            // an animator with the physics update. cullingMode never pauses it either.
            Tick(m_UpdateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime);
        }

        void OnDestroy()
        {
            foreach (StateMachineBehaviour[] list in m_Behaviours.Values)
                foreach (StateMachineBehaviour b in list) Object.DestroyImmediate(b);
        }

        void OnEnable()
        {
            if (!keepAnimatorControllerStateOnDisable) { m_State = null; m_Time = 0f; }
        }
    }
}
