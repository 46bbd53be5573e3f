// Stand-in for the Unity engine's animation types (Animation, AnimationState, AnimationClip, Motion, AnimationEvent, WrapMode, Animator, AnimatorStateInfo): they keep play state over game time and send the clips' events, nothing is animated; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }

    public class Motion : Object
    {
    }

    public class AnimationClip : Motion
    {
        private List<AnimationEvent> eventList = new List<AnimationEvent>();

        // Seconds; a placeholder clip is 0 s long. The host may give a clip a length.
        public float length { get; set; }
        public WrapMode wrapMode { get; set; }

        public void AddEvent(AnimationEvent evt)
        {
            eventList.Add(evt);
        }

        // Sends each event whose time the clip passed, after from up to to, as a message to the
        // animated object; a looping clip passes them again each cycle (at most one cycle a frame).
        internal void SendEvents(GameObject target, float from, float to, bool loops)
        {
            if (to <= from || eventList.Count == 0)
            {
                return;
            }
            List<AnimationEvent> due = new List<AnimationEvent>(eventList);
            due.Sort((a, b) => a.time.CompareTo(b.time));
            if (loops && length > 0f)
            {
                from = Math.Max(from, to - length);
            }
            float cycle = loops && length > 0f ? Math.Max(Mathf.Floor(from / length), 0f) * length : 0f;
            for (; cycle <= to; cycle += length)
            {
                foreach (AnimationEvent e in due)
                {
                    float t = cycle + e.time;
                    if (t > from && t <= to)
                    {
                        e.Send(target);
                    }
                }
                if (!loops || length <= 0f)
                {
                    break;
                }
            }
        }
    }

    public class AnimationEvent
    {
        public string functionName = "";
        public float time;
        public string stringParameter = "";
        public float floatParameter;
        public int intParameter;
        public Object objectReferenceParameter;

        // With the parameter that the event was given, if any.
        internal void Send(GameObject target)
        {
            object value = objectReferenceParameter;
            if (value == null && !string.IsNullOrEmpty(stringParameter))
            {
                value = stringParameter;
            }
            else if (value == null && intParameter != 0)
            {
                value = intParameter;
            }
            else if (value == null && floatParameter != 0f)
            {
                value = floatParameter;
            }
            Messages.Send(target, functionName, value, value != null, SendMessageOptions.RequireReceiver);
        }
    }

    // One clip on an Animation. Its time runs on Time.time at its speed while it plays and the
    // Animation is enabled (read when the state is asked or changed).
    public class AnimationState
    {
        // Just before the start, so that an event at time 0 is sent.
        internal const float BeforeStart = -1e-6f;

        internal readonly Animation owner;
        private float timeAtStamp;
        private float stamp;
        private bool playing;
        private float speedValue = 1f;
        private float sentTo = BeforeStart;

        internal AnimationState(Animation owner, string name, AnimationClip clip)
        {
            this.owner = owner;
            this.name = name;
            this.clip = clip;
        }

        internal AnimationState CopyFor(Animation clone)
        {
            return new AnimationState(clone, name, clip) { wrapMode = wrapMode, speedValue = speedValue, weight = weight, layer = layer };
        }

        public string name { get; set; }
        public AnimationClip clip { get; private set; }
        public float weight { get; set; } = 1f;
        public int layer { get; set; }

        // Default: the clip's wrap mode, else the Animation's.
        public WrapMode wrapMode { get; set; }

        public float length
        {
            get { return clip != null ? clip.length : 0f; }
        }

        internal WrapMode EffectiveWrapMode
        {
            get
            {
                if (wrapMode != WrapMode.Default)
                {
                    return wrapMode;
                }
                if (clip != null && clip.wrapMode != WrapMode.Default)
                {
                    return clip.wrapMode;
                }
                return owner != null ? owner.wrapMode : WrapMode.Default;
            }
        }

        private bool Advancing
        {
            get { return playing && (owner == null || owner.enabled); }
        }

        private float RawTime
        {
            get { return Advancing ? timeAtStamp + (Time.time - stamp) * speedValue : timeAtStamp; }
        }

        private bool Finished
        {
            get
            {
                WrapMode mode = EffectiveWrapMode;
                if (mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever)
                {
                    return false;
                }
                float t = RawTime;
                return speedValue >= 0f ? t >= length : t <= 0f;
            }
        }

        // Folds the time played so far, so a change takes effect from now on.
        internal void Restamp()
        {
            timeAtStamp = RawTime;
            stamp = Time.time;
        }

        public float speed
        {
            get { return speedValue; }
            set
            {
                Restamp();
                speedValue = value;
            }
        }

        public float time
        {
            get
            {
                float t = RawTime;
                if (playing && Finished)
                {
                    return Mathf.Clamp(t, 0f, length);
                }
                return t;
            }
            set
            {
                timeAtStamp = value;
                stamp = Time.time;
                sentTo = value;
            }
        }

        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }

        // True while the state plays: a Once/Clamp clip stops by itself at its end.
        public bool enabled
        {
            get { return playing && !Finished; }
            set
            {
                Restamp();
                playing = value;
            }
        }

        private bool Loops
        {
            get
            {
                WrapMode mode = EffectiveWrapMode;
                return mode == WrapMode.Loop || mode == WrapMode.PingPong;
            }
        }

        // Sends the clip's events that the time passed since the last frame.
        internal void SendEvents()
        {
            if (!playing || clip == null)
            {
                return;
            }
            float now = Loops ? RawTime : Math.Min(RawTime, length);
            float from = sentTo;
            sentTo = now;
            clip.SendEvents(owner.gameObject, from, now, Loops);
        }

        internal void Start(bool rewindIfStopped)
        {
            if (!enabled && rewindIfStopped)
            {
                timeAtStamp = 0f;
                sentTo = BeforeStart;
            }
            else
            {
                timeAtStamp = RawTime;
            }
            stamp = Time.time;
            playing = true;
        }

        internal void Halt()
        {
            playing = false;
            timeAtStamp = 0f;
            stamp = Time.time;
        }
    }

    // Clips are found by name. A name with no clip gets a blank placeholder clip (0 s long) when the
    // code asks for it, as the missing art would have given one.
    public class Animation : Behaviour, IEnumerable
    {
        private List<AnimationState> states = new List<AnimationState>();

        // A clone made by Instantiate starts with the original's states: it takes its own, with the
        // same clips, when it first uses them.
        private List<AnimationState> States
        {
            get
            {
                if (states.Count > 0 && (object)states[0].owner != this)
                {
                    states = states.ConvertAll(s => s.CopyFor(this));
                }
                return states;
            }
        }

        public AnimationClip clip { get; set; }
        public WrapMode wrapMode { get; set; }

        // The clips hold their time while the Animation is disabled.
        internal override void EnabledChanging()
        {
            foreach (AnimationState state in States)
            {
                state.Restamp();
            }
        }

        private AnimationState Find(string name)
        {
            foreach (AnimationState state in States)
            {
                if (state.name == name)
                {
                    return state;
                }
            }
            return null;
        }

        private AnimationState FindOrMake(string name)
        {
            AnimationState state = Find(name);
            if (state != null)
            {
                return state;
            }
            AnimationClip placeholder = clip != null && clip.name == name ? clip : new AnimationClip();
            placeholder.name = name;
            state = new AnimationState(this, name, placeholder);
            States.Add(state);
            return state;
        }

        public AnimationState this[string name]
        {
            get { return FindOrMake(name); }
        }

        public AnimationClip GetClip(string name)
        {
            return FindOrMake(name).clip;
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null)
            {
                return;
            }
            AnimationState old = Find(newName);
            if (old != null)
            {
                States.Remove(old);
            }
            States.Add(new AnimationState(this, newName, clip));
        }

        // Plays the default clip; false when there is none.
        public bool Play()
        {
            if (clip == null)
            {
                return false;
            }
            return Play(clip.name);
        }

        // Starts the named clip (from the beginning unless it is already playing) and stops the others.
        public bool Play(string animation)
        {
            AnimationState target = FindOrMake(animation);
            foreach (AnimationState state in States)
            {
                if (state != target)
                {
                    state.Halt();
                }
            }
            target.Start(true);
            return true;
        }

        public void CrossFade(string animation)
        {
            Play(animation);
        }

        public void CrossFade(string animation, float fadeLength)
        {
            Play(animation);
        }

        public void Stop()
        {
            foreach (AnimationState state in States)
            {
                state.Halt();
            }
        }

        public void Stop(string name)
        {
            AnimationState state = Find(name);
            if (state != null)
            {
                state.Halt();
            }
        }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState state in States)
                {
                    if (state.enabled)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return new List<AnimationState>(States).GetEnumerator();
        }

        // Once a frame, after Update: the clips' events of every enabled Animation and Animator in the
        // active scene.
        internal static void SendAllEvents()
        {
            foreach (Object o in new List<Object>(Host.FindSceneObjects(typeof(Animation), false)))
            {
                Animation animation = (Animation)o;
                foreach (AnimationState state in animation.States.ToArray())
                {
                    if (animation.enabled && Object.IsAlive(animation))
                    {
                        state.SendEvents();
                    }
                }
            }
            foreach (Object o in new List<Object>(Host.FindSceneObjects(typeof(Animator), false)))
            {
                Animator animator = (Animator)o;
                if (animator.enabled)
                {
                    animator.Advance();
                }
            }
        }
    }

    public struct AnimatorStateInfo
    {
        internal AnimatorStateInfo(int fullHash, int shortHash, float normalizedTime, float length)
        {
            nameHash = fullHash;
            shortNameHash = shortHash;
            this.normalizedTime = normalizedTime;
            this.length = length;
        }

        // Hash of the full path, e.g. "Base Layer.idle".
        public int nameHash { get; private set; }
        public int shortNameHash { get; private set; }
        public float normalizedTime { get; private set; }
        public float length { get; private set; }
    }

    // No state machine is built: parameters are kept by name hash and Play sets a layer's current
    // state. The host may give the controller's content: states with their clips (the first of a
    // layer is where it starts) and triggers that lead from any state to one. The current state's clip
    // runs at the Animator's speed and sends its events. A trigger with no transition stays set until
    // ResetTrigger (the host can read it with IsTriggerSet).
    public class Animator : Behaviour
    {
        private class LayerState
        {
            public int fullHash;
            public int shortHash;
            public float weight = 1f;
            public AnimationClip clip;
            public float time;
            public float sentTo;
        }

        private class StateEntry
        {
            public string name;
            public int layer;
            public AnimationClip clip;
        }

        private readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        private readonly Dictionary<int, int> ints = new Dictionary<int, int>();
        private readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
        private readonly HashSet<int> triggers = new HashSet<int>();
        private readonly Dictionary<int, LayerState> layers = new Dictionary<int, LayerState>();
        private readonly List<StateEntry> states = new List<StateEntry>();
        private readonly List<KeyValuePair<int, StateEntry>> transitions = new List<KeyValuePair<int, StateEntry>>();

        public float speed { get; set; } = 1f;

        private static readonly uint[] crcTable = MakeCrcTable();

        private static uint[] MakeCrcTable()
        {
            uint[] table = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++)
                {
                    c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                }
                table[n] = c;
            }
            return table;
        }

        // CRC-32 of the name's UTF-8 bytes.
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name ?? ""))
            {
                crc = crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            }
            return unchecked((int)(crc ^ 0xFFFFFFFFu));
        }

        // A layer starts in its first state.
        private LayerState Layer(int index)
        {
            LayerState layer;
            if (!layers.TryGetValue(index, out layer))
            {
                layer = new LayerState();
                layers[index] = layer;
                StateEntry start = states.Find(s => s.layer == index);
                if (start != null)
                {
                    Play(start.name, index);
                }
            }
            return layer;
        }

        private static string LayerName(int index)
        {
            return index == 0 ? "Base Layer" : "Layer " + index;
        }

        // Host side: a state of the layer that plays the clip (null for none).
        public void AddState(string stateName, AnimationClip clip, int layer = 0)
        {
            StateEntry state = FindState(stateName, layer);
            if (state == null)
            {
                state = new StateEntry { name = stateName, layer = layer };
                states.Add(state);
            }
            state.clip = clip;
        }

        // Host side: the trigger takes the layer from any state to the named one (a state not added
        // yet is added without a clip).
        public void AddTransition(string trigger, string stateName, int layer = 0)
        {
            if (FindState(stateName, layer) == null)
            {
                AddState(stateName, null, layer);
            }
            transitions.Add(new KeyValuePair<int, StateEntry>(StringToHash(trigger), FindState(stateName, layer)));
        }

        private StateEntry FindState(string shortName, int layer)
        {
            return states.Find(s => s.layer == layer && s.name == shortName);
        }

        // Once a frame: triggers with a transition are taken, then each layer's clip runs on.
        internal void Advance()
        {
            foreach (StateEntry state in states)
            {
                Layer(state.layer);
            }
            foreach (KeyValuePair<int, StateEntry> transition in transitions)
            {
                if (triggers.Remove(transition.Key))
                {
                    Play(transition.Value.name, transition.Value.layer);
                }
            }
            foreach (LayerState layer in new List<LayerState>(layers.Values))
            {
                if (layer.clip == null)
                {
                    continue;
                }
                bool loops = layer.clip.wrapMode == WrapMode.Loop || layer.clip.wrapMode == WrapMode.PingPong;
                layer.time += Time.deltaTime * speed;
                float now = loops ? layer.time : Math.Min(layer.time, layer.clip.length);
                float from = layer.sentTo;
                layer.sentTo = now;
                layer.clip.SendEvents(gameObject, from, now, loops);
            }
        }

        public void SetTrigger(int id)
        {
            triggers.Add(id);
        }

        public void SetTrigger(string name)
        {
            SetTrigger(StringToHash(name));
        }

        public void SetBool(int id, bool value)
        {
            bools[id] = value;
        }

        public void SetBool(string name, bool value)
        {
            SetBool(StringToHash(name), value);
        }

        public void Play(string stateName)
        {
            Play(stateName, 0);
        }

        // stateName may be short ("idle") or a full path ("Base Layer.idle").
        public void Play(string stateName, int layer)
        {
            int index = layer < 0 ? 0 : layer;
            LayerState state = Layer(index);
            string shortName = stateName;
            string fullName = stateName;
            int dot = stateName.LastIndexOf('.');
            if (dot >= 0)
            {
                shortName = stateName.Substring(dot + 1);
            }
            else
            {
                fullName = LayerName(index) + "." + stateName;
            }
            state.fullHash = StringToHash(fullName);
            state.shortHash = StringToHash(shortName);
            StateEntry entry = FindState(shortName, index);
            state.clip = entry != null ? entry.clip : null;
            state.time = 0f;
            state.sentTo = AnimationState.BeforeStart;
        }

        public void SetLayerWeight(int layerIndex, float weight)
        {
            Layer(layerIndex).weight = weight;
        }

        // A state without a clip (or with a 0 s one) counts as played through (normalizedTime 1).
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            LayerState state = Layer(layerIndex);
            float length = state.clip != null ? state.clip.length : 0f;
            return new AnimatorStateInfo(state.fullHash, state.shortHash, length > 0f ? state.time / length : 1f, length);
        }
    }
}
