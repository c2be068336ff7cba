// Stand-in for the Unity engine's physics, kept plain: Rigidbody velocity and gravity integrated at
// the fixed step, colliders as world-aligned boxes, trigger and collision messages on overlap,
// push-out from static solid colliders, and raycasts against the boxes. No spin, no friction.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyInterpolation { None, Interpolate }
    [Flags] public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionZ = 8, FreezeRotation = 112 }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f, drag, angularDrag = 0.05f;
        public bool useGravity = true, isKinematic;
        public RigidbodyConstraints constraints;
        public RigidbodyInterpolation interpolation;

        // As ForceMode.Force: the force acts over one fixed step. No spin, so the position does not matter.
        public void AddForce(Vector3 force) { if (!isKinematic) velocity += force * Time.fixedDeltaTime / mass; }
        public void AddForceAtPosition(Vector3 force, Vector3 position) { AddForce(force); }
    }

    public class PhysicMaterial : Object
    {
        public float bounciness;
    }

    public class Collider : Component
    {
        public bool isTrigger;
        public PhysicMaterial material;
        public bool enabled { get; set; } = true;
        public Rigidbody attachedRigidbody
        {
            get { for (Transform t = transform; t != null; t = t.parent) { var r = t.gameObject.GetComponent<Rigidbody>(); if (r != null) return r; } return null; }
        }
        public virtual Bounds LocalBounds() { return new Bounds(Vector3.zero, Vector3.one); }
        public Bounds bounds
        {
            get
            {
                return WorldBounds(transform, LocalBounds());
            }
        }

        /// <summary>The world box around a local box carried by the transform.</summary>
        internal static Bounds WorldBounds(Transform transform, Bounds local)
        {
            Matrix4x4 m = transform.localToWorldMatrix;
            var b = new Bounds(m.MultiplyPoint3x4(local.center), Vector3.zero);
            Vector3 e = local.extents;
            for (int i = 0; i < 8; i++)
                b.Encapsulate(m.MultiplyPoint3x4(local.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
            return b;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        public override Bounds LocalBounds() { return new Bounds(center, size); }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
        /// <summary>
        /// Only the box around the mesh is used in this stub, unlike Unity, which collides against
        /// the mesh's own shape.
        /// </summary>
        public override Bounds LocalBounds() { return sharedMesh != null ? sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.zero); }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        // As in Unity: the object of the body that was hit, or of its collider when it has none.
        public GameObject gameObject { get { Rigidbody body = collider.attachedRigidbody; return body != null ? body.gameObject : collider.gameObject; } }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        public const int DefaultRaycastLayers = -5;
        private const float Contact = 0.01f;
        private static Dictionary<long, bool> touching = new Dictionary<long, bool>();
        private static readonly Dictionary<long, KeyValuePair<Collider, Collider>> pairs = new Dictionary<long, KeyValuePair<Collider, Collider>>();
        private static readonly bool[,] ignoredLayers = new bool[32, 32];

        /// <summary>The project's layer collision matrix: colliders on these two layers neither touch nor push.</summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) { ignoredLayers[layer1, layer2] = ignoredLayers[layer2, layer1] = ignore; }

        private static List<Collider> Colliders()
        {
            return Host.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled && !c.destroyed).ToList();
        }

        internal static void Step(float dt)
        {
            var colliders = Colliders();
            // Each collider's body, and the boxes of the static solids, stay the same through the step.
            var bodies = colliders.Select(c => c.attachedRigidbody).ToArray();
            var solids = colliders.Where((c, i) => !c.isTrigger && bodies[i] == null).ToList();
            var solidBoxes = solids.Select(c => c.bounds).ToArray();
            foreach (var body in Host.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody>()).ToList())
            {
                if (body.destroyed || body.isKinematic) continue;
                if (body.useGravity) body.velocity += gravity * dt;
                if (body.drag > 0) body.velocity *= Mathf.Clamp01(1f - body.drag * dt);
                Vector3 v = body.velocity;
                if ((body.constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
                if ((body.constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
                body.velocity = v;
                body.transform.position += v * dt;
                foreach (Collider own in body.GetComponentsInChildren<Collider>().Where(c => !c.isTrigger && c.enabled))
                    for (int i = 0; i < solids.Count; i++) if (!ignoredLayers[own.gameObject.layer, solids[i].gameObject.layer]) PushOut(body, own, solidBoxes[i]);
            }
            Contacts(colliders, bodies);
        }

        private static void PushOut(Rigidbody body, Collider own, Bounds b)
        {
            Bounds a = own.bounds;
            if (!a.Intersects(b)) return;
            float[] depth = new float[6];
            depth[0] = b.max.x - a.min.x; depth[1] = a.max.x - b.min.x;
            depth[2] = b.max.y - a.min.y; depth[3] = a.max.y - b.min.y;
            depth[4] = b.max.z - a.min.z; depth[5] = a.max.z - b.min.z;
            int best = 0;
            for (int i = 1; i < 6; i++) if (depth[i] < depth[best]) best = i;
            if (depth[best] <= 0) return;
            Vector3 push = Vector3.zero, vel = body.velocity;
            float sign = best % 2 == 0 ? 1 : -1;
            push[best / 2] = sign * depth[best];
            if (vel[best / 2] * sign < 0)
            {
                // Only this collider's own material sets the bounce in this stub, unlike Unity,
                // which by default averages the bounciness of both colliders.
                float bounce = own.material != null ? own.material.bounciness : 0f;
                vel[best / 2] = -vel[best / 2] * bounce;
            }
            body.velocity = vel;
            body.transform.position += push;
        }

        private static void Contacts(List<Collider> colliders, Rigidbody[] bodies)
        {
            var now = new Dictionary<long, bool>();
            int n = colliders.Count;
            var boxes = colliders.Select(c => c.bounds).ToArray();
            for (int i = 0; i < n; i++)
                for (int j = i + 1; j < n; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ra = bodies[i], rb = bodies[j];
                    if ((ra == null && rb == null) || (ra != null && ra == rb) || ignoredLayers[a.gameObject.layer, b.gameObject.layer]) continue;
                    // A kinematic body still gets OnCollision messages in this stub when it meets
                    // a static or another kinematic collider, unlike Unity, which sends collision
                    // messages only when one of the pair has a non-kinematic body.
                    bool trigger = a.isTrigger || b.isTrigger;
                    Bounds ba = boxes[i];
                    if (!trigger) ba.Expand(Contact * 2);
                    if (!ba.Intersects(boxes[j])) continue;
                    long key = Key(a, b);
                    now[key] = trigger;
                    pairs[key] = new KeyValuePair<Collider, Collider>(a, b);
                }
            foreach (var pair in now)
            {
                var p = pairs[pair.Key];
                Dispatch(p.Key, p.Value, pair.Value, touching.ContainsKey(pair.Key) ? "Stay" : "Enter");
            }
            foreach (var pair in touching.Where(t => !now.ContainsKey(t.Key)).ToList())
            {
                var p = pairs[pair.Key];
                if (p.Key != null && p.Value != null) Dispatch(p.Key, p.Value, pair.Value, "Exit");
                pairs.Remove(pair.Key);
            }
            touching = now;
        }

        private static long Key(Collider a, Collider b) { return ((long)a.GetInstanceID() << 32) | (uint)b.GetInstanceID(); }

        private static void Dispatch(Collider a, Collider b, bool trigger, string phase)
        {
            if (trigger)
            {
                Tell(a, "OnTrigger" + phase, b);
                Tell(b, "OnTrigger" + phase, a);
            }
            else
            {
                Tell(a, "OnCollision" + phase, new Collision { collider = b });
                Tell(b, "OnCollision" + phase, new Collision { collider = a });
            }
        }
        private static void Tell(Collider self, string message, object arg)
        {
            if (self.destroyed || !self.gameObject.activeInHierarchy) return;
            var targets = new List<GameObject> { self.gameObject };
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) targets.Add(body.gameObject);
            foreach (GameObject go in targets)
                foreach (Component c in go.components.ToList())
                    if (c is MonoBehaviour m && m.enabled && !c.destroyed) Host.Call(c, message, arg, true);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray.origin, ray.direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) { return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            var ray = new Ray(origin, direction);
            bool found = false;
            foreach (Collider c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                RaycastHit h;
                if (RayBox(c, ray, distance, out h) && (!found || h.distance < hitInfo.distance)) { hitInfo = h; found = true; }
            }
            return found;
        }

        internal static bool RayBox(Collider c, Ray ray, float distance, out RaycastHit hit)
        {
            hit = new RaycastHit();
            Bounds b = c.bounds;
            float tMin = 0f, tMax = distance;
            int axis = -1;
            float side = 0;
            for (int i = 0; i < 3; i++)
            {
                float o = ray.origin[i], d = ray.direction[i];
                if (Mathf.Abs(d) < 1e-8f)
                {
                    if (o < b.min[i] || o > b.max[i]) return false;
                    continue;
                }
                float t1 = (b.min[i] - o) / d, t2 = (b.max[i] - o) / d;
                float s = -1;
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; s = 1; }
                if (t1 > tMin) { tMin = t1; axis = i; side = s; }
                if (t2 < tMax) tMax = t2;
                if (tMin > tMax) return false;
            }
            // As in Unity, a ray that starts inside a collider does not detect it.
            if (axis < 0) return false;
            Vector3 normal = Vector3.zero;
            normal[axis] = side;
            hit = new RaycastHit { point = ray.GetPoint(tMin), normal = normal, distance = tMin, collider = c };
            return true;
        }
    }
}
