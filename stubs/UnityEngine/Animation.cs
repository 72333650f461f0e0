// Stand-in for UnityEngine.Animation, AnimationState, TrackedReference, WrapMode, QueueMode, PlayMode, Animator (Unity 4 API): play state of blank clips, advanced each frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Clamp = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }

    public enum QueueMode
    {
        CompleteOthers = 0,
        PlayNow = 2
    }

    public enum PlayMode
    {
        StopSameLayer = 0,
        StopAll = 4
    }

    /// <summary>Base of AnimationState: a reference that is true as bool when it is not null.</summary>
    public class TrackedReference
    {
        public static implicit operator bool(TrackedReference exists) { return exists != null; }
    }

    public class AnimationState : TrackedReference
    {
        internal Animation m_Owner;
        internal bool m_Enabled;
        internal bool m_Queued;
        float m_Time;
        float m_BlankNormalizedTime;

        public string name { get; set; }
        public AnimationClip clip { get; internal set; }
        public float speed { get; set; }
        public int layer { get; set; }
        public WrapMode wrapMode { get; set; }

        internal AnimationState() { speed = 1f; }



        /// <summary>Length of the clip: 0 for the blank clips of this stand-in.</summary>
        public float length { get { return clip != null ? clip.length : 0f; } }

        public float normalizedTime
        {
            get { return length > 0f ? m_Time / length : m_BlankNormalizedTime; }
            set
            {
                if (length > 0f) m_Time = value * length;
                else m_BlankNormalizedTime = value;
            }
        }

        public float normalizedSpeed
        {
            get { return length > 0f ? speed / length : speed; }
            set { speed = length > 0f ? value * length : value; }
        }

        internal WrapMode EffectiveWrap
        {
            get
            {
                WrapMode w = wrapMode != WrapMode.Default ? wrapMode : (m_Owner != null ? m_Owner.wrapMode : WrapMode.Once);
                return w == WrapMode.Default ? WrapMode.Once : w;
            }
        }

        internal void Rewind()
        {
            m_Time = 0f;
            m_BlankNormalizedTime = 0f;
        }

        /// <summary>Advances time; returns true when a non-looping clip has just ended.</summary>
        internal bool Advance(float dt)
        {
            m_Time += dt * speed;
            WrapMode w = EffectiveWrap;
            if (w == WrapMode.Loop || w == WrapMode.PingPong) return false;
            float len = length;
            // A blank clip (length 0) counts as ended on its first advance, so a Once clip stops
            // after one frame and a ClampForever clip sits at normalized time 1.
            bool atEnd = len > 0f ? m_Time >= len : true;
            if (!atEnd) return false;
            if (w == WrapMode.ClampForever)
            {
                if (len > 0f) m_Time = len;
                else m_BlankNormalizedTime = 1f;
                return false;
            }
            m_Enabled = false;
            Rewind();
            return true;
        }

        internal AnimationState CloneFor(Animation owner)
        {
            AnimationState s = (AnimationState)MemberwiseClone();
            s.m_Owner = owner;
            return s;
        }
    }

    public sealed class Animation : Behaviour
    {
        static readonly List<Animation> s_All = new List<Animation>();

        Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
        List<AnimationState> m_Order = new List<AnimationState>();

        /// <summary>
        /// No setter and nothing assigns it, so clip stays null and Play() with no name always
        /// returns false; in Unity this is the default clip, which can be set and which Play()
        /// plays.
        /// </summary>
        public AnimationClip clip { get; }
        public WrapMode wrapMode { get; set; }

        /// <summary>Art is not here, so every clip name asked for exists as a blank clip (length 0).</summary>
        public AnimationState this[string name]
        {
            get { return State(name); }
        }

        /// <summary>
        /// An unknown name is created on demand as a blank state here, whereas Unity's indexer
        /// gives null for a clip the component does not have.
        /// </summary>
        AnimationState State(string name)
        {
            if (name == null) return null;
            AnimationState s;
            if (!m_States.TryGetValue(name, out s))
            {
                s = new AnimationState();
                s.m_Owner = this;
                s.name = name;
                AnimationClip c = new AnimationClip();
                c.name = name;
                s.clip = c;
                m_States[name] = s;
                m_Order.Add(s);
            }
            return s;
        }

        public AnimationClip GetClip(string name) { return State(name).clip; }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in m_Order) if (s.m_Enabled) return true;
                return false;
            }
        }

        public bool IsPlaying(string name)
        {
            AnimationState s;
            return m_States.TryGetValue(name, out s) && s.m_Enabled;
        }

        public bool Play()
        {
            if (clip == null) return false;
            return Play(clip.name);
        }

        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }

        public bool Play(string animation, PlayMode mode)
        {
            AnimationState s = State(animation);
            if (s == null) return false;
            foreach (AnimationState o in m_Order)
            {
                if (ReferenceEquals(o, s)) continue;
                if (mode == PlayMode.StopAll || o.layer == s.layer) { o.m_Enabled = false; o.m_Queued = false; o.Rewind(); }
            }
            if (!s.m_Enabled) s.Rewind();
            s.m_Enabled = true;
            s.m_Queued = false;
            return true;
        }

        /// <summary>
        /// Both overloads play at once with no blending and ignore fadeLength, unlike Unity, which
        /// fades the other clips out over that time.
        /// </summary>
        public void CrossFade(string animation) { Play(animation); }
        public void CrossFade(string animation, float fadeLength) { Play(animation); }

        /// <summary>Plays the clip once the others have finished (CompleteOthers) or at once (PlayNow).</summary>
        public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue)
        {
            AnimationState s = State(animation);
            if (queue == QueueMode.PlayNow || !AnyPlayingBesides(s)) Play(animation);
            else s.m_Queued = true;
            return s;
        }

        bool AnyPlayingBesides(AnimationState s)
        {
            foreach (AnimationState o in m_Order)
                if (o.m_Enabled && !ReferenceEquals(o, s)) return true;
            return false;
        }

        public void Stop()
        {
            foreach (AnimationState s in m_Order) { s.m_Enabled = false; s.m_Queued = false; s.Rewind(); }
        }

        /// <summary>
        /// Empty here; Unity applies the current state of every clip to the object.
        /// </summary>
        public void Sample() { }

        void Advance(float dt)
        {
            bool ended = false;
            foreach (AnimationState s in m_Order.ToArray())
                if (s.m_Enabled && s.Advance(dt)) ended = true;
            if (ended || !isPlaying)
            {
                foreach (AnimationState s in m_Order)
                {
                    if (!s.m_Queued) continue;
                    if (AnyPlayingBesides(s)) break;
                    Play(s.name);
                    break;
                }
            }
        }

        internal override void OnAttached() { if (!m_GameObject.m_IsAsset) s_All.Add(this); }

        internal override void OnCloned()
        {
            Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
            List<AnimationState> order = new List<AnimationState>();
            foreach (AnimationState s in m_Order)
            {
                AnimationState c = s.CloneFor(this);
                states[c.name] = c;
                order.Add(c);
            }
            m_States = states;
            m_Order = order;
            s_All.Add(this);
        }

        /// <summary>Each frame: the clips of active, enabled Animation components move on by game time.</summary>
        internal static void AdvanceAll(float dt)
        {
            s_All.RemoveAll(a => a.m_Destroyed);
            foreach (Animation a in s_All.ToArray())
                if (a.m_Enabled && a.m_GameObject != null && a.m_GameObject.m_Live) a.Advance(dt);
        }

        internal static void ResetAll() { s_All.Clear(); }
    }

    public class Animator : Behaviour
    {
    }
}
