// Stand-in for Unity's legacy Animation: clips play for their length (a blank clip, the stand-in for missing
// animation art, takes a short fixed time), wrap modes, queued plays, and animation events sent as messages,
// so code that polls isPlaying or waits for an event goes on. Nothing is posed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum AnimationBlendMode { Blend = 0, Additive = 1 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
    public enum AnimationCullingType { AlwaysAnimate = 0, BasedOnRenderers = 1, BasedOnClipBounds = 2, BasedOnUserBounds = 3 }

    public sealed class AnimationEvent
    {
        public float time;
        public string functionName = "";
        public string stringParameter = "";
        public float floatParameter;
        public int intParameter;
        public Object objectReferenceParameter;
        public SendMessageOptions messageOptions = SendMessageOptions.DontRequireReceiver;
    }

    public sealed class AnimationClip : Object
    {
        public const float kBlankLength = 0.5f;
        internal readonly List<AnimationEvent> m_events = new List<AnimationEvent>();

        /// <summary>
        /// A new clip is half a second long here, so a blank clip still plays briefly, whereas a
        /// new AnimationClip in Unity has length 0.
        /// </summary>
        public AnimationClip() { length = kBlankLength; }

        public float length { get; set; }
        public float frameRate { get; set; } = 30f;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; } = true;
        public Bounds localBounds { get; set; }
        public AnimationEvent[] events { get { return m_events.ToArray(); } set { m_events.Clear(); m_events.AddRange(value); } }

        public void AddEvent(AnimationEvent evt) { m_events.Add(evt); }
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
        {
            // No curve is kept here: SetCurve only stretches length to the last key's time, and
            // the first curve replaces the blank half-second length, so a curve ending at 0.2
            // gives length 0.2.
            if (curve != null && curve.length > 0) length = Math.Max(length == kBlankLength ? 0f : length, curve.keys[curve.length - 1].time);
        }
        public void ClearCurves() { }
    }

    public sealed class AnimationState
    {
        internal Animation m_owner;
        internal bool m_enabled;

        public AnimationClip clip { get; internal set; }
        public string name { get; set; }
        public float time { get; set; }
        public float speed { get; set; } = 1f;
        public float weight { get; set; } = 1f;
        public int layer { get; set; }
        public WrapMode wrapMode { get; set; }
        public AnimationBlendMode blendMode { get; set; }
        public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
        public float length { get { return clip == null ? 0f : clip.length; } }

        public float normalizedTime
        {
            get { return length <= 0f ? 1f : time / length; }
            set { time = value * length; }
        }

        public float normalizedSpeed { get { return length <= 0f ? speed : speed / length; } set { speed = value * length; } }
        public void AddMixingTransform(Transform mix) { }
        public void AddMixingTransform(Transform mix, bool recursive) { }
    }

    public sealed class Animation : Behaviour, IEnumerable, IEngineTick
    {
        readonly List<AnimationState> m_states = new List<AnimationState>();
        readonly Queue<string> m_queue = new Queue<string>();
        bool m_auto_done;

        AnimationClip m_clip;

        // The default clip. One the editor's wiring would give, whose art is missing here, is a blank
        // clip named after the object.
        public AnimationClip clip
        {
            get { if (m_clip == null) m_clip = m_states.Count > 0 ? m_states[0].clip : new AnimationClip { name = gameObject.name }; return m_clip; }
            set { m_clip = value; }
        }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        public bool animatePhysics { get; set; }
        public AnimationCullingType cullingType { get; set; }
        public Bounds localBounds { get; set; }

        public bool isPlaying { get { return m_states.Any(s => s.m_enabled); } }

        // A state the game names but whose clip is missing art here is a blank clip of that name.
        public AnimationState this[string name] { get { return StateFor(name); } }

        AnimationState Existing(string name) { return m_states.FirstOrDefault(s => s.name == name); }

        public bool IsPlaying(string name)
        {
            AnimationState s = Existing(name);
            return s != null && s.m_enabled;
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null) return;
            RemoveClip(newName);
            m_states.Add(new AnimationState { m_owner = this, clip = clip, name = newName, wrapMode = clip.wrapMode != WrapMode.Default ? clip.wrapMode : wrapMode });
        }

        /// <summary>
        /// Unity makes the new clip cover only firstFrame to lastFrame; here the frame range and
        /// the loop frame are ignored and the whole clip is added.
        /// </summary>
        public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame) { AddClip(clip, newName); }
        public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame, bool addLoopFrame) { AddClip(clip, newName); }

        public void RemoveClip(string clipName) { m_states.RemoveAll(s => s.name == clipName); }
        public void RemoveClip(AnimationClip clip) { m_states.RemoveAll(s => s.clip == clip); }
        public int GetClipCount() { return m_states.Count; }
        public AnimationClip GetClip(string name) { AnimationState s = Existing(name); return s == null ? null : s.clip; }

        /// <summary>
        /// For any non-null name with no state, a blank clip of that name is added, so the indexer
        /// never gives null and Play(name) returns true, whereas Unity returns null and false (with
        /// an error) for an unknown name.
        /// </summary>
        AnimationState StateFor(string name)
        {
            AnimationState s = Existing(name);
            if (s != null || name == null) return s;
            // The default clip (a prefab line may give it a name and length) is one of the component's clips.
            AddClip(m_clip != null && m_clip.name == name ? m_clip : new AnimationClip { name = name }, name);
            return Existing(name);
        }

        public bool Play() { return Play(PlayMode.StopSameLayer); }

        public bool Play(PlayMode mode)
        {
            if (clip != null && Existing(clip.name) == null) AddClip(clip, clip.name);
            AnimationState s = clip != null ? Existing(clip.name) : m_states.FirstOrDefault();
            return s != null && PlayState(s, mode);
        }

        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }

        public bool Play(string animation, PlayMode mode)
        {
            if (string.IsNullOrEmpty(animation)) return Play(mode);
            return PlayState(StateFor(animation), mode);
        }

        bool PlayState(AnimationState s, PlayMode mode)
        {
            foreach (AnimationState o in m_states)
                if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer)) { o.m_enabled = false; o.time = 0f; }
            if (!s.m_enabled) s.time = s.speed < 0f ? s.length : 0f;
            s.m_enabled = true;
            return true;
        }

        /// <summary>
        /// fadeLength is ignored here: the named state starts at once and the others on its layer
        /// stop, whereas Unity fades the weights over fadeLength seconds.
        /// </summary>
        public void CrossFade(string animation) { Play(animation); }
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }
        public void Blend(string animation) { StateFor(animation).m_enabled = true; }
        public void Blend(string animation, float targetWeight) { Blend(animation); }
        public void Blend(string animation, float targetWeight, float fadeLength) { Blend(animation); }

        public AnimationState PlayQueued(string animation) { return PlayQueued(animation, QueueMode.CompleteOthers); }

        /// <summary>
        /// Unity queues a copy of the state and returns the copy; here the named state itself is
        /// returned and is played or queued by name, so it shares time and speed with any other
        /// play of that name.
        /// </summary>
        public AnimationState PlayQueued(string animation, QueueMode queue)
        {
            AnimationState s = StateFor(animation);
            if (queue == QueueMode.PlayNow || !isPlaying) Play(animation);
            else m_queue.Enqueue(animation);
            return s;
        }

        public AnimationState PlayQueued(string animation, QueueMode queue, PlayMode mode) { return PlayQueued(animation, queue); }
        public AnimationState CrossFadeQueued(string animation) { return PlayQueued(animation); }
        public AnimationState CrossFadeQueued(string animation, float fadeLength) { return PlayQueued(animation); }
        public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue) { return PlayQueued(animation, queue); }
        public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue, PlayMode mode) { return PlayQueued(animation, queue); }

        public void Stop() { foreach (AnimationState s in m_states) { s.m_enabled = false; s.time = 0f; } m_queue.Clear(); }
        public void Stop(string name) { AnimationState s = Existing(name); if (s != null) { s.m_enabled = false; s.time = 0f; } }
        public void Rewind() { foreach (AnimationState s in m_states) s.time = 0f; }
        public void Rewind(string name) { AnimationState s = Existing(name); if (s != null) s.time = 0f; }
        public void Sample() { }
        public bool IsPlaying() { return isPlaying; }

        public IEnumerator GetEnumerator() { return m_states.ToList().GetEnumerator(); }

        void IEngineTick.Tick(float dt)
        {
            if (!m_auto_done)
            {
                m_auto_done = true;
                if (playAutomatically && clip != null && !isPlaying) Play();
            }
            foreach (AnimationState s in m_states.ToArray())
            {
                if (!s.m_enabled) continue;
                float prev = s.time;
                s.time += dt * s.speed;
                FireEvents(s, prev, s.time);
                if (m_destroyed) return;
                float len = s.length;
                bool ended = s.speed >= 0f ? s.time >= len : s.time <= 0f;
                if (!ended) continue;
                WrapMode wm = s.wrapMode == WrapMode.Default ? wrapMode : s.wrapMode;
                if (wm == WrapMode.Loop || wm == WrapMode.PingPong)
                {
                    // In Unity a looping state's time keeps growing (normalizedTime passes 1) and
                    // ping-pong leaves speed alone; here time wraps back into the clip, e.g. 1.1
                    // on a clip of length 1 becomes 0.1, and ping-pong flips the sign of speed.
                    if (len > 0f) s.time = s.time % len; else s.time = 0f;
                    if (wm == WrapMode.PingPong) s.speed = -s.speed;
                }
                else if (wm == WrapMode.ClampForever) s.time = s.speed >= 0f ? len : 0f;
                else
                {
                    s.m_enabled = false;
                    s.time = 0f;
                }
            }
            if (!isPlaying && m_queue.Count > 0) Play(m_queue.Dequeue());
        }

        void FireEvents(AnimationState s, float from, float to)
        {
            if (s.clip == null) return;
            float lo = Math.Min(from, to), hi = Math.Max(from, to);
            foreach (AnimationEvent e in s.clip.m_events.ToArray())
            {
                bool due = (e.time > lo || (lo == 0f && e.time == 0f)) && e.time <= hi;
                if (!due) continue;
                object arg = e.objectReferenceParameter != null ? (object)e.objectReferenceParameter
                    : !string.IsNullOrEmpty(e.stringParameter) ? e.stringParameter
                    : e.intParameter != 0 ? (object)e.intParameter
                    : e.floatParameter != 0f ? (object)e.floatParameter : (object)e;
                if (!Messenger.Send(gameObject, e.functionName, arg) && !Messenger.Send(gameObject, e.functionName, null) && e.messageOptions == SendMessageOptions.RequireReceiver)
                    Debug.LogError("AnimationEvent '" + e.functionName + "' has no receiver!");
            }
        }
    }
}
