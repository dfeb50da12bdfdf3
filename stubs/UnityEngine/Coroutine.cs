// Stand-in for UnityEngine.Coroutine (the Unity engine is not available here).
using System;
using System.Collections;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Frame, Seconds, Fixed, EndOfFrame, Nested }
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal readonly string methodName;
        internal Wait wait;
        internal double resumeAt;
        internal int lastFrame = -1;
        internal bool done;
        Coroutine waiter;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner; this.routine = routine; this.methodName = methodName;
        }

        internal void Kill() { done = true; Host.coroutines.Remove(this); }

        // Runs the routine up to its next yield and records what it waits for.
        internal void Resume()
        {
            while (!done)
            {
                lastFrame = Time.frameCount;
                object cur;
                try
                {
                    if (!routine.MoveNext()) { Finish(); return; }
                    cur = routine.Current;
                }
                catch (Exception e) { Host.Report(e); Finish(); return; }
                if (done) return;
                Coroutine child = cur as Coroutine;
                if (cur is IEnumerator ie) child = owner.StartRoutine(ie, null);
                if (child != null)
                {
                    if (child.done) continue;
                    child.waiter = this; wait = Wait.Nested; return;
                }
                // An AsyncOperation, like any other value not matched here, falls through to a
                // one-frame wait; Unity holds the coroutine until the operation completes.
                if (cur is WaitForSeconds ws) { wait = Wait.Seconds; resumeAt = Time.timeD + ws.seconds; }
                else if (cur is WaitForFixedUpdate) wait = Wait.Fixed;
                else if (cur is WaitForEndOfFrame) wait = Wait.EndOfFrame;
                else wait = Wait.Frame;
                return;
            }
        }

        void Finish()
        {
            Kill();
            Coroutine w = waiter; waiter = null;
            if (w != null && !w.done && w.wait == Wait.Nested) w.Resume();
        }
    }
}
