// Stand-in for the Unity engine's drawing, sound and effect components, kept plain: renderers,
// materials, meshes, textures, sprites, lights, cameras, particles and animation hold their
// values and nothing is drawn; AudioSource plays by its own clock and nothing is heard.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum LightShadows { None, Hard, Soft }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f, fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, depth;
        public int cullingMask = -1;
        public Color backgroundColor;
        public static Camera main
        {
            get
            {
                Camera c = Object.FindObjectsOfType<Camera>().FirstOrDefault(x => x.enabled && x.tag == "MainCamera");
                return c;
            }
        }
        [Obsolete] public static Camera mainCamera { get { return main; } }
        [Obsolete] public bool isOrthoGraphic { get { return orthographic; } set { orthographic = value; } }
        [Obsolete] public float fov { get { return fieldOfView; } set { fieldOfView = value; } }
        public float aspect { get { return (float)Screen.width / Screen.height; } }
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

        public Matrix4x4 worldToCameraMatrix
        {
            get { return Matrix4x4.Scale(new Vector3(1, 1, -1)) * Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse; }
        }
        public Matrix4x4 projectionMatrix
        {
            get
            {
                var m = new Matrix4x4();
                float n = nearClipPlane, f = farClipPlane;
                if (orthographic)
                {
                    float h = orthographicSize, w = h * aspect;
                    m.m00 = 1 / w; m.m11 = 1 / h; m.m22 = -2 / (f - n); m.m23 = -(f + n) / (f - n); m.m33 = 1;
                }
                else
                {
                    float t = 1f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
                    m.m00 = t / aspect; m.m11 = t; m.m22 = -(f + n) / (f - n); m.m23 = -2 * f * n / (f - n); m.m32 = -1;
                }
                return m;
            }
        }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float nx = p.x / Screen.width * 2 - 1, ny = p.y / Screen.height * 2 - 1;
            Vector3 local;
            if (orthographic) local = new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, p.z);
            else
            {
                float h = Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2) * p.z;
                local = new Vector3(nx * h * aspect, ny * h, p.z);
            }
            return transform.position + transform.rotation * local;
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (w - transform.position);
            float hx, hy;
            if (orthographic) { hy = orthographicSize; hx = hy * aspect; }
            else { hy = Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2) * local.z; hx = hy * aspect; }
            return new Vector3((local.x / hx + 1) / 2 * Screen.width, (local.y / hy + 1) / 2 * Screen.height, local.z);
        }
        public Ray ScreenPointToRay(Vector3 p)
        {
            if (orthographic) return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), transform.forward);
            return new Ray(transform.position, ScreenToWorldPoint(new Vector3(p.x, p.y, 1)) - transform.position);
        }
    }

    public class Light : Behaviour
    {
        public LightShadows shadows;
        public float intensity = 1f, range = 10f;
        public Color color = Color.white;
    }

    public static class RenderSettings
    {
        public static bool fog;
        public static float fogDensity;
        public static Color fogColor, ambientLight;
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        public Texture mainTexture;
        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
        public Material(Material source) { shader = source.shader; color = source.color; mainTexture = source.mainTexture; name = source.name; }
        public void SetColor(string property, Color value) { if (property == "_Color") color = value; }
        public Color GetColor(string property) { return color; }
    }

    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Texture : Object
    {
        public int width, height;
        public FilterMode filterMode;
    }

    public class Texture2D : Texture
    {
        private Color32[] pixels;
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) { Resize(width, height); }
        public bool Resize(int width, int height) { this.width = width; this.height = height; pixels = new Color32[width * height]; return true; }
        public void SetPixels32(Color32[] colors) { pixels = (Color32[])colors.Clone(); }
        public Color32[] GetPixels32() { return (Color32[])pixels.Clone(); }
        public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }
        public Color GetPixel(int x, int y) { return pixels[y * width + x]; }
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public bool Contains(Vector2 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0], normals = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public Color[] colors = new Color[0];
        public Color32[] colors32 = new Color32[0];
        public int[] triangles = new int[0];
        public Bounds bounds;
        public int vertexCount { get { return vertices.Length; } }
        public void Clear() { vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; colors = new Color[0]; colors32 = new Color32[0]; triangles = new int[0]; bounds = new Bounds(); }
        public void RecalculateBounds()
        {
            if (vertices.Length == 0) { bounds = new Bounds(); return; }
            var b = new Bounds(vertices[0], Vector3.zero);
            foreach (Vector3 v in vertices) b.Encapsulate(v);
            bounds = b;
        }
        public void RecalculateNormals() { }
        internal static Mesh Cube() { return new Mesh { name = "Cube", bounds = new Bounds(Vector3.zero, Vector3.one) }; }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
    }

    public class Renderer : Component
    {
        private bool isEnabled = true;
        public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
        public Material sharedMaterial;
        public bool castShadows = true, receiveShadows = true;
        public int sortingOrder;
        [NonSerialized] private Material ownMaterial;
        public Material material
        {
            get
            {
                if (ownMaterial == null || ownMaterial != sharedMaterial)
                    ownMaterial = sharedMaterial = sharedMaterial != null ? new Material(sharedMaterial) : new Material((Shader)null);
                return ownMaterial;
            }
            set { sharedMaterial = ownMaterial = value; }
        }
        public Material[] materials { get { return new[] { material }; } set { material = value.FirstOrDefault(); } }
        public virtual Bounds bounds
        {
            get
            {
                MeshFilter f = GetComponent<MeshFilter>();
                Bounds local = f != null && f.sharedMesh != null ? f.sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.one);
                Matrix4x4 m = transform.localToWorldMatrix;
                var b = new Bounds(m.MultiplyPoint3x4(local.center), Vector3.zero);
                for (int i = 0; i < 8; i++)
                {
                    Vector3 e = local.extents;
                    b.Encapsulate(m.MultiplyPoint3x4(local.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
                }
                return b;
            }
        }
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TextMesh : Component
    {
        private string shown = "";
        public Color color = Color.white;
        public int fontSize;
        public float characterSize = 1f;
        public TextAnchor anchor;
        public string text
        {
            get { return shown; }
            set { if (value != shown) { shown = value; Host.Text(this, value); } }
        }
    }

    public class AudioClip : Object
    {
        public int samples, frequency = 44100, channels = 1;
        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
        }
        internal static AudioClip FromWav(string path)
        {
            var clip = new AudioClip { name = Path.GetFileNameWithoutExtension(path) };
            using (var r = new BinaryReader(File.OpenRead(path)))
            {
                r.ReadBytes(12);
                int bits = 16;
                while (r.BaseStream.Position + 8 <= r.BaseStream.Length)
                {
                    string id = new string(r.ReadChars(4));
                    int size = r.ReadInt32();
                    long next = r.BaseStream.Position + size + (size & 1);
                    if (id == "fmt ")
                    {
                        r.ReadInt16();
                        clip.channels = r.ReadInt16();
                        clip.frequency = r.ReadInt32();
                        r.ReadInt32(); r.ReadInt16();
                        bits = r.ReadInt16();
                    }
                    else if (id == "data") clip.samples = size / Math.Max(1, clip.channels * bits / 8);
                    r.BaseStream.Position = next;
                }
            }
            return clip;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f, panLevel = 1f, pan;
        public bool loop, mute, playOnAwake = true, ignoreListenerVolume, ignoreListenerPause, bypassEffects;
        public int priority = 128;
        [NonSerialized] private bool playing, paused;
        [NonSerialized] private float delay;
        [NonSerialized] private double position;

        public bool isPlaying { get { return playing && !paused; } }
        public float time
        {
            get { return clip != null ? (float)(position / clip.frequency) : 0f; }
            set { if (clip != null) position = value * clip.frequency; }
        }
        public int timeSamples { get { return (int)position; } set { position = value; } }

        private void OnEnable() { if (playOnAwake && clip != null && !playing) Play(); }
        private void OnDisable() { playing = false; }

        public void Play() { if (playing && paused) paused = false; else Play(0UL); }
        public void Play(ulong delaySamples) { playing = clip != null; paused = false; position = 0; delay = clip != null ? (float)delaySamples / clip.frequency : 0f; }
        public void PlayDelayed(float seconds) { Play(); delay = seconds; }
        public void PlayOneShot(AudioClip c) { Debug.Log("PlayOneShot " + (c != null ? c.name : "null")); }
        public void PlayOneShot(AudioClip c, float volumeScale) { PlayOneShot(c); }
        public void Stop() { playing = false; paused = false; position = 0; }
        public void Pause() { if (playing) paused = true; }
        public void UnPause() { paused = false; }

        internal static void Advance(float dt)
        {
            foreach (AudioSource s in Object.FindObjectsOfType<AudioSource>())
            {
                if (!s.playing || s.paused || s.clip == null || !s.enabled) continue;
                float step = dt;
                if (s.delay > 0) { float used = Math.Min(s.delay, step); s.delay -= used; step -= used; }
                s.position += step * s.pitch * s.clip.frequency;
                if (s.position >= s.clip.samples)
                {
                    if (s.loop && s.clip.samples > 0) s.position %= s.clip.samples;
                    else s.Stop();
                }
            }
        }
    }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        public float duration = 1f, startLifetime = 1f, emissionRate = 10f, playbackSpeed = 1f;
        public bool loop, playOnAwake = true, enableEmission = true;
        [NonSerialized] private bool playing;
        [NonSerialized] private float elapsed;
        public bool isPlaying { get { return playing; } }
        public float time { get { return elapsed; } }
        private void Awake() { if (playOnAwake) Play(); }
        public void Play() { playing = true; elapsed = 0; }
        public void Stop() { playing = false; }
        public bool IsAlive() { return IsAlive(true); }
        public bool IsAlive(bool withChildren)
        {
            bool alive = playing && (loop || elapsed < duration + startLifetime);
            if (withChildren)
                foreach (Transform c in transform) { var p = c.gameObject.GetComponent<ParticleSystem>(); if (p != null && p.IsAlive(true)) alive = true; }
            return alive;
        }
        internal static void Advance(float dt)
        {
            foreach (ParticleSystem p in Object.FindObjectsOfType<ParticleSystem>()) if (p.playing) p.elapsed += dt * p.playbackSpeed;
        }
    }

    public class ParticleEmitter : Component
    {
        public float minEmission, maxEmission, minSize, maxSize, minEnergy, maxEnergy;
        public bool emit = true, enabled = true;
        public void ClearParticles() { }
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public bool playAutomatically = true;
        [NonSerialized] private readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        [NonSerialized] private string current;
        public void AddClip(AnimationClip c, string newName) { clips[newName] = c; }
        public bool Play() { current = clip != null ? clip.name : null; return clip != null; }
        public bool Play(string animation) { current = animation; return clips.ContainsKey(animation); }
        public void Stop() { current = null; }
        public bool isPlaying { get { return current != null; } }
        public int GetClipCount() { return clips.Count; }
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        [NonSerialized] private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetTrigger(string name) { parameters[name] = true; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void Play(string state) { parameters["state"] = state; }
    }
}
