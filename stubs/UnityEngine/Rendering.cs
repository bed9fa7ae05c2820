// Stand-in for the Unity engine: rendering, sound, particles and animation, as data only (nothing is drawn or played).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] mats;
        public Material[] materials
        {
            get { if (mats == null || mats.Length == 0) mats = new[] { new Material(Shader.Find("Diffuse")) }; return mats; }
            set => mats = value;
        }
        public Material material { get => materials[0]; set => mats = new[] { value }; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Shader shader { get; set; }
        public Material(Shader shader) { this.shader = shader; name = shader?.name ?? ""; }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public Color GetColor(string prop) => props.TryGetValue(prop, out object v) && v is Color c ? c : Color.white;
        public void SetColor(string prop, Color c) => props[prop] = c;
        public Texture GetTexture(string prop) => props.TryGetValue(prop, out object v) ? v as Texture : null;
        public void SetTexture(string prop, Texture t) => props[prop] = t;
        public void SetTextureOffset(string prop, Vector2 offset) => props[prop + "_Offset"] = offset;
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader here, unlike Unity, which returns null for a shader it
        /// cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class Sprite : Object { }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
    }

    public class MeshFilter : Component
    {
        Mesh m;
        public Mesh mesh { get => m ?? (m = new Mesh { name = "Mesh" }); set => m = value; }
    }

    public class Camera : Behaviour
    {
        public float depth { get; set; }
        public float fieldOfView { get; set; } = 60;
        public float aspect => (float)Screen.width / Screen.height;

        // First enabled camera tagged MainCamera, else the first enabled camera; when the scene has none,
        // a placeholder object "Main Camera" stands in for the missing one.
        public static Camera main
        {
            // Unity returns null when no enabled camera is tagged MainCamera; here an untagged
            // camera or a new placeholder is returned instead.
            get
            {
                Camera first = null;
                foreach (GameObject r in Engine.Roots)
                    foreach (Camera c in r.GetComponentsInChildren<Camera>())
                    {
                        if (!c.enabled) continue;
                        if (c.CompareTag("MainCamera")) return c;
                        first = first ?? c;
                    }
                if (first != null) return first;
                var go = new GameObject("Main Camera", true, false) { tag = "MainCamera" };
                return go.AddComponent<Camera>();
            }
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float f = v.z == 0 ? 0 : 1f / (v.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad));
            return new Vector3((v.x * f / aspect * 0.5f + 0.5f) * Screen.width, (v.y * f * 0.5f + 0.5f) * Screen.height, v.z);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed sizes, unlike Unity, which reports the real screen.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public bool mute { get; set; }
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true from here on, unlike Unity, where it turns false when the clip
        /// ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class ParticleSystem : Component
    {
        public float emissionRate { get; set; } = 10;
        public bool isPlaying { get; private set; }
    }

    public class Animation : Behaviour
    {
        /// <summary>
        /// Always false here, and Play always reports true, unlike Unity, which returns false for a
        /// clip it lacks.
        /// </summary>
        public bool isPlaying => false;
        public bool Play(string animation) => true;
    }

    [Serializable]
    public class AnimationCurve
    {
    }
}
