// Stand-in for the Unity engine: colliders, rigidbodies, raycasts and the camera. No simulation: a raycast tests the
// ray against the enabled colliders (a BoxCollider as its box, the others as their bounds); the frame loop tells a body
// that is not kinematic of the colliders that overlap its own (OnCollisionStay), by their bounds.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Raycasts test only the enabled colliders on active objects whose layer bit is set in the
    /// mask, each through its own Raycast. The hits come back sorted by distance. Rigidbodies keep
    /// their values, but nothing integrates them.
    /// </summary>
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Transform transform { get { return collider ? collider.transform : null; } }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
        public Vector3 ClosestPointOnBounds(Vector3 position) { return bounds.ClosestPoint(position); }

        public virtual bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            if (!bounds.IntersectRay(ray, out float distance) || distance > maxDistance) return false;
            hitInfo = new RaycastHit { collider = this, distance = distance, point = ray.GetPoint(distance) };
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        Vector3 WorldSize { get { return Vector3.Scale(size, transform.lossyScale); } }

        public override Bounds bounds
        {
            get
            {
                Vector3 half = WorldSize * 0.5f, mid = transform.TransformPoint(center);
                Quaternion rotation = transform.rotation;
                Bounds b = new Bounds(mid, Vector3.zero);
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z);
                    b.Encapsulate(mid + rotation * corner);
                }
                return b;
            }
        }

        // the ray in the box's own frame against the box
        public override bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Quaternion inv = Quaternion.Inverse(transform.rotation);
            Ray local = new Ray(inv * (ray.origin - transform.TransformPoint(center)), inv * ray.direction);
            if (!new Bounds(Vector3.zero, WorldSize).IntersectRay(local, out float distance) || distance > maxDistance) return false;
            hitInfo = new RaycastHit { collider = this, distance = distance, point = ray.GetPoint(distance) };
            return true;
        }
    }

    /// <summary>
    /// Its bounds follow position and scale but ignore rotation, and rays hit that box; Unity's
    /// MeshCollider rotates with its transform and is hit on the mesh's triangles.
    /// </summary>
    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
        public override Bounds bounds
        {
            get
            {
                if (sharedMesh == null) return base.bounds;
                Bounds local = sharedMesh.bounds;
                return new Bounds(transform.TransformPoint(local.center), Vector3.Scale(local.size, transform.lossyScale));
            }
        }
    }

    /// <summary>
    /// The capsule here always stands along Y, ignores the transform's scale and is hit as a box;
    /// Unity's capsule follows its direction axis and scale.
    /// </summary>
    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;
        public Vector3 center = Vector3.zero;
        public override Bounds bounds
        {
            get { return new Bounds(transform.TransformPoint(center), new Vector3(radius * 2, Math.Max(height, radius * 2), radius * 2)); }
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;
        public Vector3 angularVelocity;
        Vector3 lastPosition;
        Quaternion lastRotation;
        bool wasKinematic = true;

        // not kinematic, and let go or moved since the last physics step
        internal bool Awake()
        {
            bool awake = !isKinematic && (wasKinematic || transform.position != lastPosition || transform.rotation != lastRotation);
            wasKinematic = isKinematic;
            lastPosition = transform.position;
            lastRotation = transform.rotation;
            return awake;
        }
        /// <summary>
        /// The force calls do nothing here and velocity never changes, whereas Unity applies the
        /// force to the body.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode) { }
        public void AddForceAtPosition(Vector3 force, Vector3 position) { }
        public void AddRelativeForce(Vector3 force, ForceMode mode) { }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
    }

    public class Collision
    {
        public ContactPoint[] contacts = new ContactPoint[0];
        public Vector3 relativeVelocity;
        public Collider collider;
        public GameObject gameObject { get { return collider ? collider.gameObject : null; } }
        public Transform transform { get { return collider ? collider.transform : null; } }
    }

    public static class Physics
    {
        static IEnumerable<RaycastHit> Hits(Ray ray, float maxDistance, int layerMask)
        {
            foreach (GameObject o in Engine.objects.ToList())
            {
                if (!o.activeInHierarchy || (layerMask & (1 << o.layer)) == 0) continue;
                foreach (Collider c in o.GetComponents<Collider>())
                {
                    if (c.enabled && c.Raycast(ray, out RaycastHit hit, maxDistance)) yield return hit;
                }
            }
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
        {
            // Sorted nearest first here; Unity's RaycastAll returns hits in no set order.
            return Hits(ray, maxDistance, layerMask).OrderBy(h => h.distance).ToArray();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
            return hits.Length > 0;
        }
    }

    public static class LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Touching" };
        /// <summary>
        /// Only the names in this fixed table resolve, unlike Unity, which reads the project's
        /// layer settings.
        /// </summary>
        public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName) is int i && i >= 0 && layerName != "" ? i : -1; }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        public static Camera main
        {
            get
            {
                GameObject o = Engine.objects.FirstOrDefault(g => g.tag == "MainCamera" && g.activeInHierarchy && g.GetComponent<Camera>());
                return o == null ? null : o.GetComponent<Camera>();
            }
        }

        float Focal { get { return Screen.height / 2f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); } }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 local = new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, Focal);
            return new Ray(transform.position, transform.rotation * local);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            if (Math.Abs(local.z) < 1e-6f) return new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
            return new Vector3(Screen.width / 2f + local.x / local.z * Focal, Screen.height / 2f + local.y / local.z * Focal, local.z);
        }
    }
}
