// Stand-in for UnityEngine.ParticleSystem (Unity engine, not available here): settings are held and the modules write through to them; no particle exists.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool loop { get; set; } = true;
        public float duration { get; set; } = 5f;
        public float startDelay { get; set; }
        public float startLifetime { get; set; } = 5f;
        public float startSize { get; set; } = 1f;
        public float emissionRate { get; set; } = 10f;
        public float time { get; set; }
        bool emissionEnabled = true;
        float rateOverDistance;

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }

        /// <summary>
        /// Play, with or without children, does nothing here and leaves time as it is, whereas
        /// Unity starts emitting and advances time.
        /// </summary>
        public void Play() { }
        public void Play(bool withChildren) { }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { time = 0f; if (withChildren) Each(p => p.time = 0f); }

        // Leaves the system paused at the simulated time, as Unity does.
        public void Simulate(float t) { Simulate(t, true, true); }
        public void Simulate(float t, bool withChildren, bool restart)
        {
            time = (restart ? 0f : time) + t;
            if (withChildren) Each(p => p.time = (restart ? 0f : p.time) + t);
        }

        void Each(System.Action<ParticleSystem> act)
        {
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>())
                if (p != this) act(p);
        }

        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public bool loop { get { return ps.loop; } set { ps.loop = value; } }
            public float duration { get { return ps.duration; } set { ps.duration = value; } }
            public float startDelayMultiplier { get { return ps.startDelay; } set { ps.startDelay = value; } }
            public float startLifetimeMultiplier { get { return ps.startLifetime; } set { ps.startLifetime = value; } }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get { return ps.emissionEnabled; } set { ps.emissionEnabled = value; } }
            public float rateOverTimeMultiplier { get { return ps.emissionRate; } set { ps.emissionRate = value; } }
            public float rateOverDistanceMultiplier { get { return ps.rateOverDistance; } set { ps.rateOverDistance = value; } }
        }
    }
}
