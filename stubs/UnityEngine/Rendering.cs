// Stands in for the Unity engine: cameras, renderers, materials, particles, sound and gizmos.
// Nothing is drawn or heard; each keeps the state the game sets and reads.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;

        /// <summary>The first enabled camera tagged "MainCamera" on an active object.</summary>
        public static Camera main
        {
            get
            {
                foreach (Object o in Engine.FindObjects(typeof(Camera), false))
                    if (o is Camera c && c.enabled && c.CompareTag("MainCamera"))
                        return c;
                return null;
            }
        }

        /// <summary>A pinhole projection on the screen size: x and y in pixels from the bottom left, z the depth along the camera's forward.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float focal = Screen.height * 0.5f / (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float depth = Math.Abs(local.z) < 1e-6f ? 1e-6f : local.z;
            return new Vector3(Screen.width * 0.5f + focal * local.x / depth, Screen.height * 0.5f + focal * local.y / depth, local.z);
        }

        /// <summary>The world direction of the pinhole ray through a screen point (the inverse of WorldToScreenPoint).</summary>
        internal Vector3 ScreenPointToDirection(Vector2 screenPoint)
        {
            float focal = Screen.height * 0.5f / (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            Vector3 local = new Vector3((screenPoint.x - Screen.width * 0.5f) / focal, (screenPoint.y - Screen.height * 0.5f) / focal, 1f);
            return (transform.rotation * local).normalized;
        }
    }

    public partial class Shader : Object
    {
        Shader() { }

        public static Shader Find(string name) => new Shader { name = name };
    }

    public partial class Material : Object
    {
        readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();

        public Material(Shader shader) { name = shader != null ? shader.name : string.Empty; }

        public void SetColor(string name, Color value) => m_Colors[name] = value;

        public Color GetColor(string name) => m_Colors.TryGetValue(name, out Color c) ? c : Color.white;
    }

    public partial class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; }
        public Material sharedMaterial { get { return material; } set { material = value; } }
    }

    public partial class MeshRenderer : Renderer
    {
    }

    public partial class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
    }

    public partial class Sprite : Object
    {
    }

    public partial class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public partial class AudioClip : Object
    {
        AudioClip() { }

        public float length { get; private set; }

        /// <summary>A silent clip of lengthSamples / frequency seconds.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
    }

    /// <summary>Plays nothing: isPlaying is true for the clip's (or one-shot's) length of game time after Play, or from Play on when the clip has no length.</summary>
    public partial class AudioSource : Behaviour
    {
        double m_PlayingUntil = -1;
        bool m_Playing;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool mute { get; set; }

        public bool isPlaying => m_Playing && (m_PlayingUntil < 0 || Engine.s_Time < m_PlayingUntil);

        public void Play()
        {
            m_Playing = true;
            m_PlayingUntil = clip != null && clip.length > 0f ? Engine.s_Time + clip.length : -1;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip == null || clip.length <= 0f)
                return;
            double until = Engine.s_Time + clip.length;
            if (!m_Playing || (m_PlayingUntil >= 0 && until > m_PlayingUntil))
            {
                m_Playing = true;
                m_PlayingUntil = until;
            }
        }
    }

    public static partial class Gizmos
    {
        public static void DrawSphere(Vector3 center, float radius) { }
    }
}
