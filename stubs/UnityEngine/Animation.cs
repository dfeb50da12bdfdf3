// Stand-in for UnityEngine.Animation (the Unity engine is not available here).
using System.Collections.Generic;

namespace UnityEngine
{
    // Legacy animation player: holds a state per clip; states play by game time (see
    // AnimationState). Nothing is sampled onto the transforms.
    public class Animation : Behaviour
    {
        public AnimationClip clip;
        List<AnimationState> states = new List<AnimationState>();

        internal override void Cloned()
        {
            List<AnimationState> own = new List<AnimationState>();
            foreach (AnimationState s in states) own.Add(s.Copy());
            states = own;
        }

        // The default clip gets its state on first use, so `clip = x; Play()` works as in Unity.
        public AnimationState this[string name]
        {
            get
            {
                foreach (AnimationState s in states) if (s.name == name) return s;
                if (clip != null && clip.name == name) { AddClip(clip, name); return states[states.Count - 1]; }
                return null;
            }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState(clip, newName));
        }

        public bool Play() { return clip != null && Play(clip.name); }

        // Stops the other states; a state already playing goes on without rewinding.
        public bool Play(string animation)
        {
            AnimationState p = this[animation];
            if (p == null) return false;
            foreach (AnimationState s in states) if (s != p) s.Stop();
            p.Begin(Time.time);
            return true;
        }

        // Starts once every playing state has ended; never behind a looping one.
        public AnimationState PlayQueued(string animation)
        {
            AnimationState p = this[animation];
            if (p == null) return null;
            float at = Time.time;
            foreach (AnimationState s in states)
            {
                if (s == p || !s.Active) continue;
                if (s.Loops) return null;
                at = Mathf.Max(at, s.EndTime);
            }
            p.Stop();
            p.Begin(at);
            return p;
        }

        public void Stop() { foreach (AnimationState s in states) s.Stop(); }

        public bool IsPlaying(string name)
        {
            AnimationState s = this[name];
            return s != null && s.enabled;
        }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in states) if (s.Active) return true;
                return false;
            }
        }
    }
}
