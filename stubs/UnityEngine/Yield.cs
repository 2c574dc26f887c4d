// Stand-in for UnityEngine's yield instructions (Coroutine, WaitForSeconds, WaitForEndOfFrame, ...), AsyncOperation and ResourceRequest.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour mOwner;
        internal IEnumerator mRoot;
        internal string mMethodName;
        internal readonly Stack<IEnumerator> mStack = new Stack<IEnumerator>();
        internal object mWait;
        internal int mWaitFrame;
        internal float mWaitUntil;
        internal bool mWaitedAtEnd;
        internal bool mDone;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float mSeconds;
        public WaitForSeconds(float seconds) { mSeconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }
    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        public float waitTime;
        private float mUntil = -1f;
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (mUntil < 0f) mUntil = Time.realtimeSinceStartup + waitTime;
                if (Time.realtimeSinceStartup + 1e-5f < mUntil) return true;
                mUntil = -1f;
                return false;
            }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// A new operation starts as done here, so a coroutine that yields it resumes at the next
        /// Update pass. Unity's operations report done only once their loading has finished.
        /// </summary>
        public bool isDone { get; internal set; } = true;
    }
    public sealed class ResourceRequest : AsyncOperation
    {
        internal Object mAsset;
        public Object asset { get { return mAsset; } }
    }
}
