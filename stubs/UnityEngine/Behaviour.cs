// Stand-in for UnityEngine.Behaviour (the Unity engine is not available here).
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool enabledFlag = true, isLive;

        public bool enabled
        {
            get { return enabledFlag; }
            set { if (enabledFlag == value) return; enabledFlag = value; if (go is not null) go.Refresh(this); }
        }

        internal void GoDown()
        {
            isLive = false;
            Host.Call(this, "OnDisable", null, false);
        }

        internal override void ResetState() { base.ResetState(); isLive = false; }
    }
}
