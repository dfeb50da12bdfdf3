// Stand-in for UnityEngine.MonoBehaviour (the Unity engine is not available here).
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool started, listed;

        public Coroutine StartCoroutine(IEnumerator routine) { return StartRoutine(routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            object r = Host.Invoke(this, methodName, value, value != null, out bool found);
            if (!found) Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
            return r is IEnumerator e ? StartRoutine(e, methodName) : null;
        }

        internal Coroutine StartRoutine(IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (destroyed || go is null || !go.live)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine, methodName);
            Host.coroutines.Add(co);
            co.Resume();
            return co;
        }

        public void StopCoroutine(string methodName) { Stop(c => c.methodName == methodName); }
        public void StopAllCoroutines() { Stop(c => true); }
        void Stop(System.Predicate<Coroutine> match)
        {
            foreach (Coroutine c in Host.coroutines.ToArray())
                if (ReferenceEquals(c.owner, this) && match(c)) c.Kill();
        }

        /// <summary>
        /// Any repeatRate is accepted here, zero too; Unity throws for a rate of 0.00001 or less.
        /// </summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Host.invokes.Add(new Host.Invocation { owner = this, method = methodName, at = Time.timeD + time, rate = repeatRate });
        }
        public void CancelInvoke() { Host.invokes.RemoveAll(i => ReferenceEquals(i.owner, this)); }


        internal override void ResetState() { base.ResetState(); started = false; listed = false; }
    }
}
