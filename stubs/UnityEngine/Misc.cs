// Stand-in for the Unity engine: Input, Screen, QualitySettings, rendering, colliders, Camera, audio, Animator, ParticleSystem, layers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Return = 13, Escape = 27, Space = 32,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
    }

    public static class Input
    {
        /// <summary>
        /// Unlike Unity, which reads the input device, key state comes only from these two sets:
        /// BeginFrame merges them into the held set, and EndFrame empties s_pressed, so a key added
        /// there is held for just one frame while a key in s_requested stays held until removed.
        /// </summary>
        internal static readonly HashSet<KeyCode> s_requested = new HashSet<KeyCode>(), s_pressed = new HashSet<KeyCode>();
        static HashSet<KeyCode> s_held = new HashSet<KeyCode>(), s_down = new HashSet<KeyCode>(), s_up = new HashSet<KeyCode>();

        internal static void BeginFrame()
        {
            HashSet<KeyCode> now = new HashSet<KeyCode>(s_requested);
            now.UnionWith(s_pressed);
            s_down = new HashSet<KeyCode>(now); s_down.ExceptWith(s_held);
            s_up = new HashSet<KeyCode>(s_held); s_up.ExceptWith(now);
            s_held = now;
        }
        internal static void EndFrame() { s_pressed.Clear(); }
        internal static void ResetState() { s_requested.Clear(); s_pressed.Clear(); s_held.Clear(); s_down.Clear(); s_up.Clear(); }

        public static bool GetKey(KeyCode key) { return s_held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_up.Contains(key); }
    }

    public enum FullScreenMode { ExclusiveFullScreen = 0, FullScreenWindow = 1, Windowed = 3 }

    public static class Screen
    {
        static FullScreenMode s_mode = FullScreenMode.Windowed;
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static FullScreenMode fullScreenMode { get { return s_mode; } }
        public static void SetResolution(int width, int height, bool fullscreen) { SetResolution(width, height, fullscreen ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed, 0); }
        /// <summary>
        /// The refresh rate passed here is ignored, whereas Unity uses it when the display supports
        /// it.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate) { SetResolution(width, height, fullscreen); }
        /// <summary>
        /// Width, height and mode change at once and a line is printed, whereas Unity applies a
        /// resolution switch only after the current frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, FullScreenMode fullscreenMode, int preferredRefreshRate)
        {
            Screen.width = width;
            Screen.height = height;
            s_mode = fullscreenMode;
            Host.Print("Screen " + width + "x" + height + " " + fullscreenMode);
        }
        internal static void ResetState() { width = 1920; height = 1080; s_mode = FullScreenMode.Windowed; }
    }

    public enum AnisotropicFiltering { Enable = 1 }

    public static class QualitySettings
    {
        static int s_vsync = 1, s_limit, s_aa;
        static AnisotropicFiltering s_aniso = AnisotropicFiltering.Enable;
        public static int vSyncCount { get { return s_vsync; } set { s_vsync = value; Print("vSyncCount", value); } }
        public static int masterTextureLimit { get { return s_limit; } set { s_limit = value; Print("masterTextureLimit", value); } }
        public static AnisotropicFiltering anisotropicFiltering { get { return s_aniso; } set { s_aniso = value; Print("anisotropicFiltering", value); } }
        public static int antiAliasing { get { return s_aa; } set { s_aa = value; Print("antiAliasing", value); } }
        static void Print(string name, object value) { Host.Print("QualitySettings " + name + " " + value); }
        internal static void ResetState() { s_vsync = 1; s_limit = 0; s_aa = 0; s_aniso = AnisotropicFiltering.Enable; }
    }

    // Unity's built-in layers and the project's; an unknown name is -1, as in Unity.
    public struct LayerMask
    {
        /// <summary>
        /// Of Unity's built-in layers only Default is listed, so a built-in name such as UI gives
        /// -1 here, unlike Unity.
        /// </summary>
        static readonly Dictionary<string, int> s_layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "HUDTop", 8 }, { "HUDProp", 9 },
        };
        public static int NameToLayer(string layerName) { return layerName != null && s_layers.TryGetValue(layerName, out int l) ? l : -1; }
    }

    // ---------- assets ----------
    public class Material : Object
    {
        public Material() { }
        /// <summary>
        /// Only the name, render queue and color are copied, whereas a Unity material copy takes
        /// the shader and all of its properties.
        /// </summary>
        public Material(Material source) { name = source.name; renderQueue = source.renderQueue; color = source.color; }
        public int renderQueue { get; set; } = 2000;
        public Color color { get; set; } = Color.white;
    }

    public sealed class MaterialPropertyBlock { }

    public class Texture : Object
    {
        internal int m_w = 2, m_h = 2;
        protected Texture() { }
        public int width { get { return m_w; } }
        public int height { get { return m_h; } }
    }

    public sealed class Texture2D : Texture
    {
        internal Texture2D() { }
        public Texture2D(int width, int height) { m_w = width; m_h = height; }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { m_w = width; m_h = height; }
    }

    public sealed class Sprite : Object
    {
        internal Sprite() { }
    }

    public sealed class Mesh : Object
    {
        public Bounds bounds { get; set; } = new Bounds(Vector3.zero, Vector3.one);
    }

    // ---------- rendering components ----------
    public class Renderer : Component
    {
        internal Material m_shared;
        [NonSerialized] bool m_instanced;
        public bool enabled { get; set; } = true;
        // The first read gives the renderer its own copy of the shared material, as in Unity.
        public Material material
        {
            get
            {
                if (!m_instanced) m_shared = m_shared == null ? new Material { name = "Default-Material (Instance)" } : new Material(m_shared) { name = m_shared.name + " (Instance)" };
                m_instanced = true;
                return m_shared;
            }
            set { m_shared = value; m_instanced = true; }
        }
        /// <summary>
        /// The block is ignored, so per-renderer property overrides have no effect here, unlike
        /// Unity.
        /// </summary>
        public void SetPropertyBlock(MaterialPropertyBlock properties) { }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh { get; set; } }
    public sealed class SpriteRenderer : Renderer { public Color color { get; set; } = Color.white; }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }
    public class BoxCollider : Collider { }
    public class SphereCollider : Collider { }
    public class MeshCollider : Collider { public Mesh sharedMesh { get; set; } }

    public enum CameraClearFlags { Skybox = 1, Depth = 3 }

    public sealed class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public int cullingMask { get; set; } = -1;
        public RenderTexture targetTexture { get; set; }
        public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
        public float aspect { get { return (float)pixelWidth / pixelHeight; } }

        float TanHalf { get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }
        Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float t = TanHalf;
            return new Vector3(l.x / (l.z * t * aspect) * 0.5f + 0.5f, l.y / (l.z * t) * 0.5f + 0.5f, l.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p) { Vector3 v = WorldToViewportPoint(p); return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z); }
        internal Vector3 ScreenDirection(Vector2 s)
        {
            float x = s.x / pixelWidth * 2f - 1f, y = s.y / pixelHeight * 2f - 1f;
            return (transform.rotation * new Vector3(x * TanHalf * aspect, y * TanHalf, 1f)).normalized;
        }
    }

    public sealed class AudioListener : Behaviour
    {
    }

    // ---------- Audio: the speaker; each play, stop, pause and unpause prints one line ----------
    public sealed class AudioClip : Object
    {
        /// <summary>
        /// Only the name is kept and the sample count, channels, frequency and stream flag are
        /// ignored, unlike Unity, which builds a clip of that length.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name };
        }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        /// <summary>
        /// The delay is ignored and the line is printed at once, whereas Unity starts playback only
        /// after the given number of seconds.
        /// </summary>
        public void PlayDelayed(float delay) { Host.Print(name + " " + clip.name); }
        public void Stop() { Host.Print(name + " stop"); }
        public void Pause() { Host.Print(name + " pause"); }
        public void UnPause() { Host.Print(name + " unpause"); }
    }

    // ---------- Animator (host sets clipLength; currentState is the last state played) ----------
    public struct AnimatorStateInfo
    {
        internal float m_time;
        public float normalizedTime { get { return m_time; } }
    }

    public class Animator : Behaviour, ITicked
    {
        public float clipLength = 1f;
        public string currentState;
        [NonSerialized] float m_time;
        public float speed { get; set; } = 1f;

        /// <summary>
        /// The layer argument is ignored and the state name is stored as given, without Unity's
        /// check that such a state exists.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            currentState = stateName;
            m_time = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
        }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { m_time = m_time }; }
        void ITicked.Tick() { m_time += Time.deltaTime * speed / clipLength; }
        void OnEnable() { m_time = 0f; }
    }

    // ---------- ParticleSystem (holds maxParticles particles) ----------
    public sealed class ParticleSystem : Component
    {
        public struct Particle
        {
            public Color color { get; set; }
        }

        public struct MainModule
        {
            internal ParticleSystem m_ps;
            public int maxParticles { get { return m_ps.m_max; } set { m_ps.SetMax(value); } }
        }

        internal int m_max;
        internal Particle[] m_particles = new Particle[0];
        internal int m_count;

        public ParticleSystem() { SetMax(1000); }
        internal void SetMax(int n)
        {
            n = Math.Max(0, n);
            Particle[] p = new Particle[n];
            for (int i = 0; i < n; i++) p[i] = i < m_particles.Length ? m_particles[i] : new Particle { color = Color.white };
            m_particles = p;
            // Changing the maximum also makes every slot a live particle, so GetParticles then
            // returns that many, whereas in Unity the live count comes from emission and
            // lifetimes.
            m_max = m_count = n;
        }

        public MainModule main { get { return new MainModule { m_ps = this }; } }
        public int GetParticles(Particle[] particles)
        {
            int n = Math.Min(m_count, particles.Length);
            Array.Copy(m_particles, particles, n);
            return n;
        }
        public void SetParticles(Particle[] particles, int size)
        {
            m_count = Math.Min(Math.Min(size, particles.Length), m_max);
            Array.Copy(particles, m_particles, m_count);
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On } // only the namespace is imported
}

namespace UnityEngine.Audio
{
    // The mixer: setting an exposed volume prints it.
    public sealed class AudioMixer : Object
    {
        /// <summary>
        /// Any name is accepted and true is always returned, whereas Unity returns false when the
        /// mixer exposes no parameter of that name.
        /// </summary>
        public bool SetFloat(string name, float value)
        {
            Host.Print("vol " + name + " " + value.ToString("G6", System.Globalization.CultureInfo.InvariantCulture));
            return true;
        }
    }
}
