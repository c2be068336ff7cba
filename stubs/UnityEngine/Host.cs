// Stand-in for the Unity engine's player loop, plus the small host API that the example and the
// tests use: register scenes and prefabs, step frames, feed keys, axes, mouse and touches, and
// hear each Debug.Log line and TextMesh change.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        internal static bool buildingAsset;
        private static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        private static readonly Dictionary<int, string> sceneIndices = new Dictionary<int, string>();
        internal static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
        private static readonly List<KeyValuePair<string, bool>> pendingLoads = new List<KeyValuePair<string, bool>>();
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        /// <summary>Each Debug.Log line, warning and error, as printed.</summary>
        public static event Action<string> Logged;
        /// <summary>Each TextMesh whose text changes, with its new text.</summary>
        public static event Action<TextMesh, string> TextChanged;
        public static int LoadedLevel;

        internal static void Log(string line) { Logged?.Invoke(line); }
        internal static void Text(TextMesh mesh, string text) { TextChanged?.Invoke(mesh, text); }
        internal static IEnumerable<GameObject> Live() { return objects.Where(g => !g.destroyed && !g.asset).ToList(); }

        /// <summary>Registers a scene under a name, and under a build index when one is given.</summary>
        public static void RegisterScene(string name, Action build, int index = -1)
        {
            scenes.RemoveAll(s => s.Key == name);
            scenes.Add(new KeyValuePair<string, Action>(name, build));
            // Build indices stay unique: a scene without one takes the lowest free index, and one
            // given explicitly moves the scene that held it to a free one.
            string held;
            if (index >= 0 && sceneIndices.TryGetValue(index, out held) && held != name) sceneIndices[FreeIndex()] = held;
            sceneIndices[index >= 0 ? index : FreeIndex()] = name;
        }
        private static int FreeIndex() { int i = 0; while (sceneIndices.ContainsKey(i)) i++; return i; }
        /// <summary>Builds a prefab: objects made in build are assets, outside the scene, until instantiated.</summary>
        public static GameObject Prefab(Func<GameObject> build)
        {
            bool was = buildingAsset;
            buildingAsset = true;
            try { return build(); } finally { buildingAsset = was; }
        }
        /// <summary>Makes a prefab loadable with Resources.Load(path).</summary>
        public static void RegisterResource(string path, Object asset) { prefabs[path] = asset; }

        /// <summary>Loads a scene at once, as the first scene of the player does.</summary>
        public static void LoadScene(string name, bool additive = false) { Load(name, additive); }
        internal static void QueueLoad(string name, bool additive) { pendingLoads.Add(new KeyValuePair<string, bool>(name, additive)); }
        internal static string SceneName(int index) { string n; return sceneIndices.TryGetValue(index, out n) ? n : null; }
        internal static int SceneIndex(string name) { return sceneIndices.FirstOrDefault(p => p.Value == name).Key; }

        private static void Load(string name, bool additive)
        {
            var scene = scenes.FirstOrDefault(s => s.Key == name);
            if (scene.Value == null) { Debug.LogError("Level '" + name + "' couldn't be loaded"); return; }
            if (!additive)
            {
                foreach (GameObject go in Live().Where(g => g.transform.parent == null && !g.keepOnLoad)) DestroyNow(go);
                LoadedLevel = SceneIndex(name);
            }
            scene.Value();
        }

        /// <summary>Destroys every object and clears input, time and pending work; scenes and prefabs stay registered.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList()) if (!go.asset && go.transform.parent == null) DestroyNow(go);
            objects.RemoveAll(g => g.destroyed);
            destroyQueue.Clear(); pendingLoads.Clear();
            Time.Reset(); Input.Reset();
            Application.platform = RuntimePlatform.LinuxPlayer;
            DG.Tweening.DOTween.Clear();
        }

        /// <summary>Runs one frame of dt seconds: Start, FixedUpdate and physics at the fixed step, Update, tweens, LateUpdate, destruction, loads.</summary>
        public static void Step(float dt)
        {
            Input.BeginFrame();
            float scaled = dt * Time.timeScale;
            float target = Time.time + scaled;
            Time.deltaTime = Time.fixedDeltaTime;
            StartPending();
            while (Time.fixedTime + Time.fixedDeltaTime <= target + 1e-5f && Time.timeScale > 0)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                Time.time = Time.fixedTime;
                foreach (var b in Behaviours()) Call(b, "FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
            }
            Time.time = target;
            Time.deltaTime = scaled;
            foreach (var b in Behaviours()) Call(b, "Update");
            AudioSource.Advance(dt);
            ParticleSystem.Advance(scaled);
            DG.Tweening.DOTween.Update(scaled);
            foreach (var b in Behaviours()) Call(b, "LateUpdate");
            foreach (var d in destroyQueue.Where(d => d.Value <= Time.time + 1e-5f).ToList()) { destroyQueue.Remove(d); DestroyNow(d.Key); }
            objects.RemoveAll(g => g.destroyed);
            var loads = pendingLoads.ToList();
            pendingLoads.Clear();
            foreach (var l in loads) Load(l.Key, l.Value);
            Input.EndFrame();
        }
        /// <summary>Steps frames of dt until the given seconds of game time have passed.</summary>
        public static void Run(float seconds, float dt = 1f / 60f)
        {
            for (float t = 0; t < seconds - 1e-5f; t += dt) Step(dt);
        }

        private static IEnumerable<MonoBehaviour> Behaviours()
        {
            return Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>())
                .Where(b => b.enabled && b.awoken && !b.destroyed && b.started).ToList()
                .Where(b => b.enabled && !b.destroyed && b.owner.activeInHierarchy);
        }
        private static void StartPending()
        {
            for (int pass = 0; pass < 4; pass++)
            {
                var pending = Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>())
                    .Where(b => b.enabled && b.awoken && !b.started && !b.destroyed).ToList();
                if (pending.Count == 0) return;
                foreach (var b in pending)
                {
                    if (b.started || !b.enabled || b.destroyed || !b.owner.activeInHierarchy) continue;
                    b.started = true;
                    Call(b, "Start");
                }
            }
        }

        internal static MethodInfo Method(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            methods[key] = m;
            return m;
        }
        internal static bool Call(object target, string name, object arg = null, bool withArg = false)
        {
            MethodInfo m = Method(target.GetType(), name);
            if (m == null) return false;
            var ps = m.GetParameters();
            // A SendMessage without a value that reaches a one-parameter method passes that type's
            // default here (false, 0 or null), where Unity logs an error that the function
            // requires a parameter.
            object[] args = ps.Length == 0 ? null : new[] { withArg || arg != null ? arg : (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace); }
            catch (ArgumentException) { Debug.LogError("Failed to call function " + name + " of class " + target.GetType().Name + " with argument " + arg); }
            return true;
        }
        internal static void Send(GameObject[] targets, string name, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (GameObject go in targets)
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToList())
                    if (c is MonoBehaviour && !c.destroyed && Call(c, name, value, value != null)) received = true;
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        internal static void Attach(GameObject go, Component c, bool lifecycle)
        {
            c.owner = go;
            go.components.Add(c);
            if (lifecycle && go.activeInHierarchy) Awaken(c);
        }
        private static void Awaken(Component c)
        {
            if (c.awoken || c.destroyed) return;
            c.awoken = true;
            Call(c, "Awake");
            if (!c.destroyed && c.owner.activeInHierarchy && Enabled(c)) Call(c, "OnEnable");
        }
        /// <summary>An enabled Behaviour, or a component that has no enabled switch.</summary>
        private static bool Enabled(Component c) { return !(c is Behaviour) || ((Behaviour)c).enabled; }

        /// <summary>Runs a change to activity or parenting, then wakes, enables or disables the objects under root whose activity it changed.</summary>
        internal static void ChangeActivation(Transform root, Action change)
        {
            var before = root.AllInHierarchy().Where(g => g.activeInHierarchy).ToList();
            change();
            foreach (GameObject g in root.AllInHierarchy().ToList())
            {
                bool was = before.Contains(g), now = g.activeInHierarchy;
                if (was == now) continue;
                foreach (Component c in g.components.ToList())
                {
                    if (now && !c.awoken) { if (g.activeInHierarchy) Awaken(c); }
                    else if (c.awoken && Enabled(c)) Call(c, now ? "OnEnable" : "OnDisable");
                }
            }
        }

        /// <summary>
        /// Destroying a Transform here destroys its whole GameObject, whereas Unity refuses and
        /// logs that a Transform component can't be destroyed.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (GameObject g in go.transform.AllInHierarchy().Reverse().ToList())
                {
                    bool active = g.activeInHierarchy;
                    foreach (Component c in g.components.ToList())
                    {
                        if (active && c.awoken && Enabled(c)) Call(c, "OnDisable");
                        if (c.awoken) Call(c, "OnDestroy");
                        c.destroyed = true;
                    }
                    g.destroyed = true;
                }
                go.transform.parentTransform?.children.Remove(go.transform);
            }
            else if (obj is Transform t) DestroyNow(t.gameObject);
            else if (obj is Component c)
            {
                if (c.awoken && c.owner.activeInHierarchy && Enabled(c)) Call(c, "OnDisable");
                if (c.awoken) Call(c, "OnDestroy");
                c.destroyed = true;
                c.owner.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                // Any object outside a GameObject tree is copied field by field, shallowly, so its
                // lists and other references stay shared with the original, whereas Unity's
                // Instantiate gives the copy its own copy of the serialized data.
                var copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(source, null, map);
            clone.name = source.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
            if (position.HasValue) clone.transform.localPosition = position.Value;
            if (rotation.HasValue) clone.transform.localRotation = rotation.Value;
            foreach (GameObject g in clone.transform.AllInHierarchy().ToList())
                foreach (Component c in g.components.ToList()) if (g.activeInHierarchy) Awaken(c);
            return original is Component ? map[original] : clone;
        }
        private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            bool was = buildingAsset;
            buildingAsset = false;
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer, isStatic = source.isStatic };
            buildingAsset = was;
            go.selfActive = source.activeSelf;
            map[source] = go;
            map[source.transform] = go.transform;
            if (parent != null) { go.transform.parentTransform = parent; parent.children.Add(go.transform); }
            foreach (Component c in source.components.Skip(1))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b) ((Behaviour)copy).isEnabled = b.enabled;
                Attach(go, copy, false);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children) CloneTree(child.gameObject, go.transform, map);
            return go;
        }
        private static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Object) && t != null; t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }
        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if (o != null) { Object mapped; return map.TryGetValue(o, out mapped) ? mapped : value; }
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            // Any other reference, such as an instance of a [Serializable] class or a dictionary,
            // is shared by the original and the clone here, whereas Unity's Instantiate gives a
            // clone its own serializable objects; Unity objects are swapped for their clones only
            // when they lie inside the copied tree.
            return value;
        }

        // Host input
        public static void PressKey(KeyCode key) { Input.Press(key); }
        public static void ReleaseKey(KeyCode key) { Input.Release(key); }
        public static void TypeText(string text) { Input.typed += text; }
        /// <summary>Makes an axis or button read 1 while the key is held.</summary>
        public static void MapAxis(string axis, KeyCode key) { Input.axisKeys[axis] = key; }
        public static void SetMouse(Vector3 position) { Input.mousePosition = position; }
        public static void PressMouse(int button) { Input.Press(KeyCode.Mouse0 + button); }
        public static void ReleaseMouse(int button) { Input.Release(KeyCode.Mouse0 + button); }
        public static void SetTouches(params Touch[] touches) { Input.touches = touches; }
        public static void SetPlatform(RuntimePlatform platform) { Application.platform = platform; }
    }
}
