// Stand-in for Unity's legacy Animation (not Unity's code): keeps what was asked to play and when, each clip lasting AnimationState.length seconds of Time.time; nothing moves.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AnimationState
    {
        internal float start = float.NegativeInfinity;

        internal AnimationState(string name)
        {
            this.name = name;
        }

        public string name { get; }
        public float length { get; set; } = 1f;
        public float speed { get; set; } = 1f;

        internal float end
        {
            get { return start + (speed > 0f ? length / speed : float.PositiveInfinity); }
        }

        internal bool playing
        {
            get { return Time.time >= start && Time.time < end; }
        }

        public float time
        {
            get { return Time.time >= start ? (Time.time - start) * speed : 0f; }
        }
    }

    public class Animation : Behaviour
    {
        const string DefaultClip = "Default";
        [NonSerialized] Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                if (!states.TryGetValue(name, out s))
                    states[name] = s = new AnimationState(name);
                return s;
            }
        }

        public bool isPlaying
        {
            get
            {
                foreach (var s in states.Values)
                    if (s.playing)
                        return true;
                return false;
            }
        }

        public bool IsPlaying(string name)
        {
            AnimationState s;
            return states.TryGetValue(name, out s) && s.playing;
        }

        public bool Play()
        {
            return Play(DefaultClip);
        }

        public bool Play(string animation)
        {
            Stop();
            this[animation].start = Time.time;
            return true;
        }

        // Starts once everything now playing or queued has ended.
        public AnimationState CrossFadeQueued(string animation)
        {
            float at = Time.time;
            foreach (var s in states.Values)
                if (s.start > float.NegativeInfinity && s.end > at)
                    at = s.end;
            var state = this[animation];
            state.start = at;
            return state;
        }

        public void Stop()
        {
            foreach (var s in states.Values)
                s.start = float.NegativeInfinity;
        }
    }
}
