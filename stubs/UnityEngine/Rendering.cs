// Stands in for the Unity engine: cameras, renderers, materials, particles, sound and gizmos.
// Nothing is drawn or heard; each keeps the state the game sets and reads.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;

        /// <summary>The first enabled camera tagged "MainCamera" on an active object.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.s_GameObjects)
                    if (go.CompareTag("MainCamera") && go.activeInHierarchy)
                        foreach (Component c in go.m_Components)
                            if (c is Camera camera && !camera.m_Destroyed && camera.enabled)
                                return camera;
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

    public class Shader : Object
    {
        Shader() { }

        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Material(Shader shader) { name = shader != null ? shader.name : string.Empty; }

        public void SetColor(string name, Color value) { }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get; set; }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
    }

    public class Sprite : Object
    {
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
    }

    public class AudioClip : Object
    {
        AudioClip() { }

        public float length { get; private set; }

        /// <summary>A silent clip of lengthSamples / frequency seconds.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
    }

    /// <summary>Plays nothing: isPlaying is true until the longest one-shot played has had its clip's length of game time.</summary>
    public class AudioSource : Behaviour
    {
        double m_PlayingUntil;

        public bool mute { get; set; }

        public bool isPlaying => Engine.s_Time < m_PlayingUntil;

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip != null)
                m_PlayingUntil = Math.Max(m_PlayingUntil, Engine.s_Time + clip.length);
        }
    }

    public static class Gizmos
    {
        public static void DrawSphere(Vector3 center, float radius) { }
    }
}
