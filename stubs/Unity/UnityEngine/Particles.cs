// Stand-in for UnityEngine.ParticleSystem: play state and module settings only, no particles are simulated; a system starts stopped.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        [SerializeField] int maxParticles = 1000;
        [SerializeField] bool emissionEnabled = true;

        public bool isPlaying { get; private set; }
        public MainModule main => new(this);
        public EmissionModule emission => new(this);
        public bool enableEmission { get => emissionEnabled; set => emissionEnabled = value; }

        // Like Unity, Play and Stop act on the child systems too.
        public void Play() { foreach (var ps in GetComponentsInChildren<ParticleSystem>(true)) ps.isPlaying = true; }
        public void Stop() { foreach (var ps in GetComponentsInChildren<ParticleSystem>(true)) ps.isPlaying = false; }
        public void Emit(int count) { }

        /// <summary>A view onto the system's stored settings: setting through a copy changes the system.</summary>
        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) => this.ps = ps;
            public int maxParticles { get => ps.maxParticles; set => ps.maxParticles = value; }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) => this.ps = ps;
            public bool enabled { get => ps.emissionEnabled; set => ps.emissionEnabled = value; }
        }
    }
}
