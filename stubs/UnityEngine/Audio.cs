// Stand-in for UnityEngine's AudioSource and AudioClip: a source keeps what it is set to and plays nothing; it is isPlaying
// from Play (or PlayOneShot) until the clip's length has passed in real time (as audio runs), unless it loops, or until Stop.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        internal AudioClip() { }
        /// <summary>Seconds; a blank clip lasts one second.</summary>
        public float length { get; set; } = 1f;
    }

    public sealed class AudioSource : Behaviour
    {
        private bool mPlaying, mTimeSet;
        private float mStartAt;           // Time.unscaledTime when the clip was at mOffset
        private float mOffset;            // clip position (seconds) at mStartAt, or while stopped
        private float mOneShotEnd;        // when the last one-shot ends

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }

        private static float Now { get { return Time.unscaledTime; } }
        private bool ClipPlaying { get { return mPlaying && clip != null && (loop || mOffset + Now - mStartAt < clip.length); } }

        public bool isPlaying { get { return ClipPlaying || Now < mOneShotEnd; } }

        /// <summary>Playback position in seconds (back to 0 when a clip has played to its end).</summary>
        public float time
        {
            get
            {
                if (!mPlaying || clip == null) return mOffset;
                float t = mOffset + Now - mStartAt;
                if (loop) return clip.length > 0f ? t % clip.length : 0f;
                return t < clip.length ? t : 0f;
            }
            set { mOffset = value; mStartAt = Now; mTimeSet = !ClipPlaying; }
        }

        /// <summary>Starts the clip from the beginning, or from where `time` was set while stopped.</summary>
        public void Play()
        {
            if (clip == null) return;
            if (!mTimeSet) mOffset = 0f;
            mTimeSet = false;
            mPlaying = true;
            mStartAt = Now;
        }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip != null) mOneShotEnd = Mathf.Max(mOneShotEnd, Now + clip.length);
        }
        public void Stop() { mPlaying = mTimeSet = false; mOffset = 0f; mOneShotEnd = 0f; }
    }
}
