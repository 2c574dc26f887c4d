// Stand-in for UnityEngine.ParticleSystem: a state holder (playing or stopped, its main module's settings, the particles a
// script handed back) that simulates and draws nothing.
namespace UnityEngine
{
    public enum ParticleSystemCurveMode { Constant, Curve, TwoCurves, TwoConstants }
    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }

    public sealed class ParticleSystem : Component
    {
        private bool mPlaying;
        private Particle[] mParticles = new Particle[0];
        // the main module's settings (MainModule reads and writes them)
        internal MinMaxCurve mStartDelay;
        internal MinMaxCurve mStartLifetime = 5f;
        internal MinMaxCurve mStartSize = 1f;
        internal MinMaxCurve mGravityModifier;
        internal MinMaxGradient mStartColor = Color.white;

        public MainModule main { get { return new MainModule(this); } }
        public bool isPlaying { get { return mPlaying; } }
        public bool isStopped { get { return !mPlaying; } }
        public int particleCount { get { return mParticles.Length; } }

        // the settings of old, before the modules
        public float startSize { get { return mStartSize.constant; } set { mStartSize = value; } }
        public float gravityModifier { get { return mGravityModifier.constant; } set { mGravityModifier = value; } }

        public void Play(bool withChildren = true) { foreach (ParticleSystem p in Family(withChildren)) p.mPlaying = true; }
        public void Stop(bool withChildren = true, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting)
        {
            foreach (ParticleSystem p in Family(withChildren))
            {
                p.mPlaying = false;
                if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear) p.mParticles = new Particle[0];
            }
        }
        public void Clear(bool withChildren = true) { foreach (ParticleSystem p in Family(withChildren)) p.mParticles = new Particle[0]; }
        /// <summary>Advances the system by t seconds (restart: from the beginning, cleared first); nothing is drawn.</summary>
        public void Simulate(float t, bool withChildren, bool restart)
        {
            if (restart) Clear(withChildren);
            foreach (ParticleSystem p in Family(withChildren)) p.mPlaying = true;
        }

        public int GetParticles(Particle[] particles)
        {
            int n = System.Math.Min(particles.Length, mParticles.Length);
            System.Array.Copy(mParticles, particles, n);
            return n;
        }
        /// <summary>Keeps the first size particles that still have life left.</summary>
        public void SetParticles(Particle[] particles, int size)
        {
            var kept = new System.Collections.Generic.List<Particle>();
            for (int i = 0; i < size && i < particles.Length; i++) if (particles[i].remainingLifetime > 0f) kept.Add(particles[i]);
            mParticles = kept.ToArray();
        }

        private ParticleSystem[] Family(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }

        /// <summary>A view of the system's main settings: writing through a copy changes the system, as in Unity.</summary>
        public struct MainModule
        {
            private readonly ParticleSystem mSystem;
            internal MainModule(ParticleSystem system) { mSystem = system; }

            public MinMaxCurve startDelay { get { return mSystem.mStartDelay; } set { mSystem.mStartDelay = value; } }
            public float startLifetimeMultiplier { get { return mSystem.mStartLifetime.Multiplier; } set { mSystem.mStartLifetime.Multiplier = value; } }
            public float gravityModifierMultiplier { get { return mSystem.mGravityModifier.Multiplier; } set { mSystem.mGravityModifier.Multiplier = value; } }
            public MinMaxGradient startColor { get { return mSystem.mStartColor; } set { mSystem.mStartColor = value; } }
        }

        /// <summary>A value that is a constant, or a curve with a multiplier.</summary>
        [System.Serializable]
        public struct MinMaxCurve
        {
            public ParticleSystemCurveMode mode;
            public float constantMax, curveMultiplier;

            public MinMaxCurve(float constant) { mode = ParticleSystemCurveMode.Constant; constantMax = constant; curveMultiplier = 1f; }
            public float constant { get { return constantMax; } set { constantMax = value; } }
            /// <summary>The module's "...Multiplier": the constant itself in Constant mode, else the curve's scale.</summary>
            internal float Multiplier
            {
                get { return mode == ParticleSystemCurveMode.Constant ? constantMax : curveMultiplier; }
                set { if (mode == ParticleSystemCurveMode.Constant) constantMax = value; else curveMultiplier = value; }
            }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        /// <summary>A colour (the gradient modes are not kept).</summary>
        [System.Serializable]
        public struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color color) { this.color = color; }
            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }

        public struct Particle
        {
            public float remainingLifetime { get; set; }
        }
    }
}
