// Stand-in for UnityEngine's AnimationCurve/Keyframe (evaluated for real: Hermite segments between keys, the end values
// held outside them) and the legacy Animation component with its AnimationClip (a state holder: it plays for the clip's length).
using System;

namespace UnityEngine
{
    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0f; }
        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        private Keyframe[] mKeys = new Keyframe[0];

        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public Keyframe[] keys
        {
            get { return (Keyframe[])mKeys.Clone(); }
            set { mKeys = (Keyframe[])value.Clone(); Array.Sort(mKeys, (a, b) => a.time.CompareTo(b.time)); }
        }

        public float Evaluate(float time)
        {
            if (mKeys.Length == 0) return 0f;
            if (time <= mKeys[0].time) return mKeys[0].value;
            if (time >= mKeys[mKeys.Length - 1].time) return mKeys[mKeys.Length - 1].value;
            int i = 0;
            while (time > mKeys[i + 1].time) i++;
            Keyframe a = mKeys[i], b = mKeys[i + 1];
            if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;   // a stepped key
            float dt = b.time - a.time;
            float t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
            return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * dt * a.outTangent
                 + (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * dt * b.inTangent;
        }
    }

    public class AnimationClip : Object
    {
        public AnimationClip() { }
        /// <summary>Seconds; a blank clip lasts one second.</summary>
        public float length { get; set; } = 1f;
    }

    /// <summary>The legacy animation player: Play starts its clip, which then plays for its length (scaled time).</summary>
    public sealed class Animation : Behaviour
    {
        private float mStartedAt;
        private bool mPlaying;

        /// <summary>The default clip: a blank one, as the missing art is.</summary>
        public AnimationClip clip { get; set; } = new AnimationClip { name = "clip" };
        public bool isPlaying { get { return mPlaying && clip != null && Time.time - mStartedAt < clip.length; } }

        public bool Play()
        {
            // A new Animation in Unity has no clip, so Play returns false until one is set; here
            // the blank default clip always lets it start.
            if (clip == null) return false;
            mPlaying = true;
            mStartedAt = Time.time;
            return true;
        }
    }
}
