// Stand-in for Unity's coroutine scheduler: each yield instruction resumes in the phase of the frame Unity uses for it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.StandIn
{
    internal static class Coroutines
    {
        internal enum Phase { Update, EndOfFrame }
        private static readonly List<Coroutine> sAll = new List<Coroutine>();

        internal static void Clear() { sAll.Clear(); }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var c = new Coroutine { mOwner = owner, mRoot = routine, mMethodName = methodName };
            c.mStack.Push(routine);
            owner.mCoroutines.Add(c);
            sAll.Add(c);
            Step(c);
            return c;
        }

        internal static void Stop(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in owner.mCoroutines.Where(which).ToList()) Finish(c);
        }

        private static void Finish(Coroutine c)
        {
            c.mDone = true;
            c.mOwner.mCoroutines.Remove(c);
            sAll.Remove(c);
        }

        /// <summary>Runs the coroutine until its next yield and records what it waits for.</summary>
        private static void Step(Coroutine c)
        {
            while (!c.mDone)
            {
                IEnumerator top = c.mStack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Engine.ReportException(e); Finish(c); return; }
                if (c.mDone) return;
                if (!more)
                {
                    c.mStack.Pop();
                    if (c.mStack.Count == 0) { Finish(c); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { c.mStack.Push(nested); continue; }
                c.mWait = y;
                c.mWaitFrame = Time.frameCount;
                c.mWaitUntil = y is WaitForSeconds ws ? Time.time + ws.mSeconds : 0f;
                return;
            }
        }

        private static bool Ready(Coroutine c, Phase phase)
        {
            object w = c.mWait;
            if (w is WaitForEndOfFrame) return phase == Phase.EndOfFrame && !(c.mWaitFrame == Time.frameCount && c.mWaitedAtEnd);
            if (phase != Phase.Update) return false;
            if (w is WaitForSeconds) return Time.time + 1e-5f >= c.mWaitUntil;
            if (w is Coroutine other) return other.mDone;
            if (w is CustomYieldInstruction cy) return !cy.keepWaiting;
            if (w is AsyncOperation op) return op.isDone;
            // This includes a WaitForFixedUpdate, which resumes at the next frame's Update pass
            // here, while Unity resumes it after the fixed physics step.
            return c.mWaitFrame < Time.frameCount;   // null and anything else: the next frame
        }

        internal static void Resume(Phase phase)
        {
            foreach (Coroutine c in sAll.ToArray())
            {
                if (c.mDone || !sAll.Contains(c)) continue;
                if (c.mOwner.mDestroyed || !c.mOwner.gameObject.activeInHierarchy) { Finish(c); continue; }
                if (!Ready(c, phase)) continue;
                Step(c);
                // a WaitForEndOfFrame yielded during the end-of-frame pass waits for the next frame's end
                if (phase == Phase.EndOfFrame && c.mWait is WaitForEndOfFrame) c.mWaitedAtEnd = true;
                else c.mWaitedAtEnd = false;
            }
        }
    }
}
