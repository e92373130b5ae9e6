// Stand-in for the Unity engine: objects, components, the transform hierarchy and the frame loop
// (Awake when added, Start before the first frame, FixedUpdate and Update each frame, Invoke by method name).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string m_Name;

        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        internal virtual bool alive { get { return !destroyed; } }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && o.alive; }
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || !a.alive, bNull = ReferenceEquals(b, null) || !b.alive;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object other ? this == other : ReferenceEquals(o, null) && !alive; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        /// <summary>
        /// The object is destroyed at once, while Unity waits until the end of the current frame. A
        /// destroyed component is also taken out of its object's component list.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go) go.DestroyHierarchy();
            else if (obj is Component c) c.gameObject.RemoveComponent(c);
            else obj.destroyed = true;
        }
        /// <summary>
        /// The delay t is ignored and the object goes at once, unlike Unity, which waits t seconds.
        /// </summary>
        public static void Destroy(Object obj, float t) { Destroy(obj); }
    }

    public class GameObject : Object
    {
        readonly List<Component> components = new List<Component>();
        bool m_Active = true;
        public int layer;
        public string tag = "Untagged";
        public Transform transform { get; }
        public GameObject gameObject { get { return this; } }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            // a UI object's transform is its RectTransform
            transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.Attach(this);
            components.Add(transform);
            Engine.objects.Add(this);
            foreach (Type type in types) if (!typeof(Transform).IsAssignableFrom(type)) AddComponent(type);
        }

        public bool activeSelf { get { return m_Active; } }
        public bool activeInHierarchy
        {
            get { return m_Active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }
        /// <summary>
        /// Only Awake is sent when the object becomes active. Unity also sends OnEnable on
        /// activation and OnDisable on deactivation, which this stub never calls, here or in
        /// AddComponent.
        /// </summary>
        public void SetActive(bool value)
        {
            m_Active = value;
            // what was added while inactive wakes when it becomes active
            if (activeInHierarchy) Wake();
        }
        void Wake()
        {
            foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>()) Engine.Awake(mb);
            foreach (Transform child in transform.Children.ToArray()) child.gameObject.Wake();
        }
        public bool CompareTag(string t) { return tag == t; }

        public T AddComponent<T>() where T : Component, new() { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.Attach(this);
            components.Add(c);
            c.name = name;
            if (c is MonoBehaviour mb) Engine.Awake(mb);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)components.FirstOrDefault(c => c is T && c.alive); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && c.alive); }
        public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type && c.alive); }
        public T[] GetComponents<T>() { return components.Where(c => c is T && c.alive).Cast<T>().ToArray(); }
        internal IEnumerable<Component> Components { get { return components.ToArray(); } }

        internal void RemoveComponent(Component c)
        {
            c.destroyed = true;
            components.Remove(c);
        }

        internal void DestroyHierarchy()
        {
            foreach (Transform child in transform.Children.ToArray()) child.gameObject.DestroyHierarchy();
            destroyed = true;
            foreach (Component c in components) c.destroyed = true;
            transform.SetParent(null, true);
            Engine.objects.Remove(this);
        }

        /// <summary>
        /// A name containing '/' is compared whole here, while Unity treats it as a path through
        /// the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        GameObject m_GameObject;
        internal void Attach(GameObject go) { m_GameObject = go; }
        internal override bool alive { get { return !destroyed && m_GameObject != null && !m_GameObject.destroyed; } }
        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }
        public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
        public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
        public bool CompareTag(string t) { return m_GameObject.CompareTag(t); }
        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public Component GetComponent(string type) { return m_GameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.target == this && i.method == methodName); }
        public bool IsInvoking(string methodName) { return Engine.invokes.Any(i => i.target == this && i.method == methodName); }
        public bool IsInvoking() { return Engine.invokes.Any(i => i.target == this); }
    }

    public class Transform : Component, IEnumerable
    {
        Transform m_Parent;
        readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal IEnumerable<Transform> Children { get { return children; } }

        public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            if (m_Parent != null) m_Parent.children.Remove(this);
            m_Parent = newParent;
            if (m_Parent != null) m_Parent.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
        }

        public Vector3 position
        {
            get { return m_Parent == null ? localPosition : m_Parent.TransformPoint(localPosition); }
            set { localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return m_Parent == null ? localRotation : m_Parent.rotation * localRotation; }
            set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale { get { return m_Parent == null ? localScale : Vector3.Scale(m_Parent.lossyScale, localScale); } }

        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale, local = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(local.x / s.x, local.y / s.y, local.z / s.z);
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
        public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                current = current.children.FirstOrDefault(c => c.name == part);
                if (current == null) return null;
            }
            return current;
        }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }

    /// <summary>The host-facing side of the stand-in: the frame loop that Unity runs.</summary>
    public static class Engine
    {
        internal class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public float due, repeat;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static void Awake(MonoBehaviour mb)
        {
            if (mb.awoken || !mb.gameObject.activeInHierarchy) return;
            mb.awoken = true;
            Call(mb, "Awake");
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
        {
            invokes.Add(new Invocation { target = target, method = method, due = Time.time + time, repeat = repeat });
        }

        static MethodInfo Find(Type type, string name, params Type[] parameters)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                {
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                        null, parameters, null);
                }
                methods[(type, name)] = m;
            }
            return m;
        }

        static void Call(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m = Find(mb.GetType(), name, args.Select(a => a.GetType()).ToArray());
            if (m == null) return;
            try
            {
                m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        static bool Runs(MonoBehaviour mb) { return mb && mb.enabled && mb.gameObject.activeInHierarchy; }

        /// <summary>Runs one frame of deltaTime seconds: Start where due, FixedUpdate, Update, the due Invokes,
        /// then the scene load that was asked for.</summary>
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            List<MonoBehaviour> behaviours = objects.ToList().SelectMany(o => o.Components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour mb in behaviours)
            {
                if (!mb.started && Runs(mb))
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
            // FixedUpdate runs exactly once per Step whatever deltaTime is, while Unity runs it
            // zero or more times at its fixed timestep.
            foreach (MonoBehaviour mb in behaviours) if (mb.started && Runs(mb)) Call(mb, "FixedUpdate");
            Collide(behaviours);
            foreach (MonoBehaviour mb in behaviours) if (mb.started && Runs(mb)) Call(mb, "Update");
            foreach (Invocation inv in invokes.ToList())
            {
                if (inv.due > Time.time + 1e-6f || !invokes.Contains(inv)) continue;
                if (inv.repeat > 0) inv.due += inv.repeat;
                else invokes.Remove(inv);
                if (!inv.target) { invokes.Remove(inv); continue; }
                Call(inv.target, inv.method);
            }
            Input.EndFrame();
            SceneManagement.SceneManager.LoadPending();
        }

        // the physics step, less the simulation: a body let go (not kinematic) and awake (let go or moved since the last step,
        // as Unity sends no collision to a sleeping body) is told of each enabled collider that overlaps its own
        static void Collide(List<MonoBehaviour> behaviours)
        {
            // Only OnCollisionStay is sent, found from overlapping collider bounds; Unity's
            // OnCollisionEnter and OnCollisionExit are never raised.
            HashSet<GameObject> awake = new HashSet<GameObject>(objects.Where(o => o.GetComponent<Rigidbody>() is Rigidbody body && body.Awake()));
            List<MonoBehaviour> told = behaviours.Where(mb => awake.Contains(mb.gameObject) && mb.started && Runs(mb)
                && Find(mb.GetType(), "OnCollisionStay", typeof(Collision)) != null).ToList();
            if (told.Count == 0) return;
            List<(Collider collider, Bounds bounds)> colliders = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Collider>())
                .Where(c => c.enabled).Select(c => (c, c.bounds)).ToList();
            foreach (MonoBehaviour mb in told)
            {
                List<Bounds> own = colliders.Where(c => c.collider.gameObject == mb.gameObject).Select(c => c.bounds).ToList();
                foreach ((Collider other, Bounds bounds) in colliders)
                {
                    if (other.gameObject != mb.gameObject && Runs(mb) && own.Any(b => b.Intersects(bounds)))
                    {
                        Call(mb, "OnCollisionStay", new Collision { collider = other });
                    }
                }
            }
        }

        /// <summary>Drops every object and pending call, as a fresh start of the player does.</summary>
        public static void Reset()
        {
            foreach (GameObject o in objects.ToList()) o.DestroyHierarchy();
            invokes.Clear();
            Time.time = 0;
            SceneManagement.SceneManager.Reset();
            Input.Reset();
        }

        internal static void DestroyScene()
        {
            foreach (GameObject o in objects.ToList()) if (o.transform.parent == null) o.DestroyHierarchy();
            invokes.Clear();
        }
    }
}

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }
}
