// Stand-in for Unity's built-in components (Unity engine): Camera, Animation, AudioSource, Renderer,
// ParticleSystem, ParticleEmitter and Collider2D as plain objects that keep their state.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>
        /// Any Camera found is returned, unlike Unity, which returns the first enabled camera
        /// tagged MainCamera.
        /// </summary>
        public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }
        /// <summary>
        /// Points pass through unchanged in this stub, whereas Unity projects them through the
        /// camera.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    /// <summary>Plays its clip for the clip's length in scaled time.</summary>
    public class Animation : Behaviour
    {
        public AnimationClip clip;
        System.Collections.Generic.Dictionary<string, AnimationClip> clips = new System.Collections.Generic.Dictionary<string, AnimationClip>();
        float remaining;

        public bool isPlaying { get { return remaining > 0f; } }
        public void AddClip(AnimationClip clip, string newName) { clips[newName] = clip; }
        public bool Play() { remaining = clip != null ? clip.length : 1f; return true; }
        void Update() { if (remaining > 0f) remaining -= Time.deltaTime; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        float remaining;

        public bool isPlaying { get { return loop ? remaining != 0f : remaining > 0f; } }
        public void Play() { remaining = clip != null ? clip.length : 1f; }
        public void Stop() { remaining = 0f; }
        void Update() { if (!loop && remaining > 0f) remaining -= Time.unscaledDeltaTime; }
    }

    public class Renderer : Component
    {
        Material _material = new Material();
        public Material material { get { return _material; } }
    }

    /// <summary>Emits for one second after Play (and when its object becomes active), then has no particles left.</summary>
    public class ParticleSystem : Behaviour
    {
        public bool playOnAwake = true;
        float remaining;
        void OnEnable() { if (playOnAwake) Play(true); }
        /// <summary>
        /// Reports one particle while emitting and none after, where Unity gives the real number of
        /// live particles.
        /// </summary>
        public int particleCount { get { return remaining > 0f ? 1 : 0; } }
        public void Play(bool withChildren) { remaining = 1f; ParticleTicker.Add(this); }
        public void Stop(bool withChildren) { remaining = 0f; }
        public void Clear() { remaining = 0f; }
        internal bool Tick(float dt) { remaining -= dt; return remaining > 0f; }
    }

    public class ParticleEmitter : Component
    {
        float remaining;
        public int particleCount { get { return remaining > 0f ? 1 : 0; } }
        public bool emit { set { remaining = value ? 1f : 0f; if (value) ParticleTicker.Add(this); } }
        internal bool Tick(float dt) { remaining -= dt; return remaining > 0f; }
    }

    static class ParticleTicker
    {
        static System.Collections.Generic.List<Component> live = new System.Collections.Generic.List<Component>();

        internal static void Add(Component c)
        {
            if (live.Count == 0) EngineLoop.OnFrame += Tick;
            if (!live.Contains(c)) live.Add(c);
        }

        static void Tick()
        {
            foreach (Component c in live.ToArray())
            {
                bool alive = c is ParticleSystem ? ((ParticleSystem)c).Tick(Time.deltaTime) : ((ParticleEmitter)c).Tick(Time.deltaTime);
                if (!alive) live.Remove(c);
            }
            if (live.Count == 0) EngineLoop.OnFrame -= Tick;
        }
    }

    public class Collider2D : Behaviour { }
}
