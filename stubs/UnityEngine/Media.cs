// Stand-in for the Unity engine's drawing, sound and effect components, kept plain: renderers,
// materials, meshes, textures, sprites, lights, cameras, particles and animation hold their
// values and nothing is drawn; AudioSource plays by its own clock and nothing is heard.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum LightShadows { None, Hard }
    public enum TextureFormat { RGBA32 = 4, ARGB32 = 5 }

    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f, fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f;
        public int cullingMask = -1;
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
        /// <summary>
        /// Read-only here and always the screen's width over its height. Unity also lets a script
        /// set a camera's aspect.
        /// </summary>
        public float aspect { get { return (float)Screen.width / Screen.height; } }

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
    }

    public static class RenderSettings
    {
        public static float fogDensity;
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public Material(Shader shader) { name = shader != null ? shader.name : ""; }
        public Material(Material source) { color = source.color; mainTexture = source.mainTexture; name = source.name; }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Always returns a new shader carrying the given name, never null. Unity returns null when
        /// no shader has that name.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        private Color32[] pixels;
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
        /// <summary>
        /// The format and mipmap arguments are ignored, and every texture holds plain Color32
        /// pixels. Unity builds the texture in the requested format.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) { Resize(width, height); }
        public bool Resize(int width, int height) { this.width = width; this.height = height; pixels = new Color32[width * height]; return true; }
        public void SetPixels32(Color32[] colors) { pixels = (Color32[])colors.Clone(); }
        /// <summary>
        /// Coordinates index the flat array directly here. An x past the width reads from the next
        /// row, and anything outside the array throws. Unity instead clamps or repeats out-of-range
        /// coordinates according to the texture's wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y) { return pixels[y * width + x]; }
        /// <summary>
        /// Empty here. In Unity this uploads the changed pixels to the graphics card. GetPixel in
        /// this stub already sees what SetPixels32 stored, with or without this call.
        /// </summary>
        public void Apply() { }
    }

    public class Sprite : Object { }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0], normals = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public Color[] colors = new Color[0];
        public int[] triangles = new int[0];
        public Bounds bounds;
        public int vertexCount { get { return vertices.Length; } }
        public void Clear() { vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; colors = new Color[0]; triangles = new int[0]; bounds = new Bounds(); }
        public void RecalculateBounds()
        {
            if (vertices.Length == 0) { bounds = new Bounds(); return; }
            var b = new Bounds(vertices[0], Vector3.zero);
            foreach (Vector3 v in vertices) b.Encapsulate(v);
            bounds = b;
        }
        internal static Mesh Cube() { return new Mesh { name = "Cube", bounds = new Bounds(Vector3.zero, Vector3.one) }; }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material sharedMaterial;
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
        public virtual Bounds bounds
        {
            get
            {
                MeshFilter f = GetComponent<MeshFilter>();
                Bounds local = f != null && f.sharedMesh != null ? f.sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.one);
                return Collider.WorldBounds(transform, local);
            }
        }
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
        public int fontSize;
        public string text
        {
            get { return shown; }
            set { if (value != shown) { shown = value; Host.Text(this, value); } }
        }
    }

    public class AudioClip : Object
    {
        public int samples, frequency = 44100, channels = 1;
        /// <summary>
        /// The stream argument is ignored. Only the name, length, channel count and frequency are
        /// kept.
        /// </summary>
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
        public float volume = 1f, pitch = 1f;
        public bool loop, mute, playOnAwake = true;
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

        // As in Unity 4, Play after Pause resumes.
        public void Play() { if (playing && paused) paused = false; else PlayDelayed(0f); }
        public void PlayDelayed(float seconds) { playing = clip != null; paused = false; position = 0; delay = seconds; }
        public void Stop() { playing = false; paused = false; position = 0; }
        public void Pause() { if (playing) paused = true; }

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
        public float duration = 1f, startLifetime = 1f;
        public bool loop;
        [NonSerialized] private bool playing;
        [NonSerialized] private float elapsed;
        /// <summary>
        /// Every system starts playing on Awake here. Unity starts a particle system on its own
        /// only when play on awake is set for it.
        /// </summary>
        private void Awake() { playing = true; }
        // Alive while it or a child system plays.
        public bool IsAlive()
        {
            bool alive = playing && (loop || elapsed < duration + startLifetime);
            foreach (Transform c in transform) { var p = c.gameObject.GetComponent<ParticleSystem>(); if (p != null && p.IsAlive()) alive = true; }
            return alive;
        }
        internal static void Advance(float dt)
        {
            foreach (ParticleSystem p in Object.FindObjectsOfType<ParticleSystem>()) if (p.playing) p.elapsed += dt;
        }
    }

    public class ParticleEmitter : Component
    {
        public float minEmission, maxEmission, maxSize;
    }

    public class AnimationClip : Object { }

    public class Animation : Behaviour
    {
        [NonSerialized] private readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        public void AddClip(AnimationClip c, string newName) { clips[newName] = c; }
    }

    public class Animator : Behaviour { }
}
