// Stand-in for UnityEngine.AnimationState (the Unity engine is not available here).
namespace UnityEngine
{
    // Plays by game time, worked out when asked: time = start time + elapsed Time.time x speed.
    // A Once (or Default) clip stops and rewinds when it runs past its end (or before 0 at a
    // negative speed); Loop, PingPong and ClampForever go on playing.
    public class AnimationState
    {
        public AnimationClip clip { get; private set; }
        public string name;
        public WrapMode wrapMode;
        float mSpeed = 1, mTime, startAt;
        bool playing;

        internal AnimationState(AnimationClip clip, string name)
        {
            this.clip = clip; this.name = name; wrapMode = clip.wrapMode;
        }

        internal AnimationState Copy() { return (AnimationState)MemberwiseClone(); }

        public float length { get { return clip.length; } }

        // A queued state is active before its start but plays only from then.
        internal bool Active { get { Check(); return playing; } }

        public bool enabled { get { return Active && Time.time >= startAt; } }

        public float time
        {
            get { Check(); return playing ? Now() : mTime; }
            set { mTime = value; if (playing && Time.time >= startAt) startAt = Time.time; }
        }

        public float speed
        {
            get { return mSpeed; }
            set { if (playing) { mTime = Now(); startAt = Mathf.Max(startAt, Time.time); } mSpeed = value; }
        }

        internal bool Loops { get { return wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever; } }

        // Game time at which a playing Once clip reaches its end.
        internal float EndTime
        {
            get { return startAt + (mSpeed > 0 ? (length - mTime) / mSpeed : mSpeed < 0 ? mTime / -mSpeed : Mathf.Infinity); }
        }

        // Starts (or stays playing) at game time 'at'; a clip at its end starts over.
        internal void Begin(float at)
        {
            Check();
            if (playing) return;
            if (mSpeed < 0 && mTime <= 0) mTime = length;
            else if (mSpeed >= 0 && mTime >= length && !Loops) mTime = 0;
            playing = true; startAt = at;
        }

        internal void Stop() { playing = false; mTime = 0; }

        float Now() { return Time.time <= startAt ? mTime : mTime + (Time.time - startAt) * mSpeed; }

        void Check()
        {
            if (playing && !Loops && Time.time >= EndTime) Stop();
        }
    }
}
