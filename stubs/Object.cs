// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour,
// ScriptableObject, Transform and the serialization attributes. Plain: one scene, no rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        internal readonly Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => Alive(a) ? ReferenceEquals(a, b) : !Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();
        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // Only a GameObject can be copied: instantiating a component throws an
            // InvalidCastException here, where Unity clones its GameObject and returns the copy's
            // component.
            return (T)(Object)Clone((GameObject)(Object)original, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            Transform from = ((GameObject)(Object)original).transform;
            return Instantiate(original, from.position, from.rotation);
        }

        public static void Destroy(Object o)
        {
            // Destruction is immediate, where Unity waits until the end of the frame.
            if (o is GameObject go) go.DestroyTree();
            else if (o is Component c) c.gameObject.Remove(c);
            else o.destroyed = true;
        }

        // Public fields and [SerializeField] ones, as the Inspector and Instantiate see them.
        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (; type != typeof(Object); type = type.BaseType)
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField))))
                        yield return f;
        }

        static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, null, map);
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component)
                    foreach (FieldInfo f in SerializedFields(pair.Key.GetType()))
                        f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.SetActive(original.activeSelf);
            return copy;
        }

        static GameObject CopyTree(GameObject from, Transform parent, Dictionary<Object, Object> map)
        {
            // The root stays inactive until its fields are copied, so Awake sees them.
            var to = new GameObject(from.name) { tag = from.tag, activeSelf = parent != null && from.activeSelf };
            to.transform.SetParent(parent);
            to.transform.pos = from.transform.pos;
            map[from] = to;
            map[from.transform] = to.transform;
            foreach (Component c in from.components.Skip(1))
                map[c] = to.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            foreach (Transform child in from.transform.children)
                CopyTree(child.gameObject, to.transform, map);
            return to;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
                return map.TryGetValue(o, out Object copy) ? copy : o;
            if (value is IList list && (value is Array || value.GetType().IsGenericType))
            {
                IList copy = value is Array array ? (IList)array.Clone() : (IList)Activator.CreateInstance(value.GetType());
                for (int i = 0; i < list.Count; i++)
                    if (value is Array) copy[i] = Remap(list[i], map); else copy.Add(Remap(list[i], map));
                return copy;
            }
            return value;
        }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Unlike Unity's, this CreateInstance calls no Awake or OnEnable on the new object.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)Attach(new Transform());
            all.Add(this);
        }

        public Transform transform { get; }
        /// <summary>
        /// Any string is taken as a tag, where Unity accepts only tags defined in the project's tag
        /// list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy)
                Propagate(value);
        }

        // Awake on first activation, then OnEnable; deactivation sends OnDisable and stops coroutines.
        void Propagate(bool active)
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
                Activate(b, active);
            foreach (Transform child in transform.children.ToArray())
                if (child.gameObject.activeSelf)
                    child.gameObject.Propagate(active);
        }

        static void Activate(MonoBehaviour b, bool active)
        {
            if (active && !b.awoken)
            {
                b.awoken = true;
                EngineLoop.Call(b, "Awake", null);
            }
            if (b.enabled && b.awoken)
                EngineLoop.Call(b, active ? "OnEnable" : "OnDisable", null);
            if (!active)
                EngineLoop.StopCoroutines(b, null);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.type) == null)
                    AddComponent(r.type);
            Component c = Attach((Component)Activator.CreateInstance(type, true));
            if (c is MonoBehaviour b && activeInHierarchy)
                Activate(b, true);
            return c;
        }

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour b)
                EngineLoop.behaviours.Add(b);
            return c;
        }

        internal void Remove(Component c)
        {
            components.Remove(c);
            c.destroyed = true;
            if (c is MonoBehaviour b)
                EngineLoop.Forget(b);
        }

        internal void DestroyTree()
        {
            if (destroyed)
                return;
            foreach (Transform child in transform.children.ToArray())
                child.gameObject.DestroyTree();
            foreach (Component c in components.ToArray())
                Remove(c);
            destroyed = true;
            all.Remove(this);
        }

        Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => ActiveTree().SelectMany(g => g.components.OfType<T>()).ToArray();

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
                foreach (T c in t.gameObject.components.OfType<T>())
                    return c;
            return default;
        }

        // Itself, then its active descendants, depth first.
        IEnumerable<GameObject> ActiveTree()
        {
            yield return this;
            foreach (Transform child in transform.children.ToArray())
                if (child.gameObject.activeSelf)
                    foreach (GameObject g in child.gameObject.ActiveTree())
                        yield return g;
        }

        // Calls the named method on every behaviour of this object, private ones included.
        public void SendMessage(string methodName, object value)
        {
            // No error comes when no behaviour has the method, where Unity's SendMessage by
            // default logs one.
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
                EngineLoop.Call(b, methodName, value);
        }

        public static GameObject Find(string name) => all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject[] FindGameObjectsWithTag(string tag) => all.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value)
                    return;
                m_Enabled = value;
                if (this is MonoBehaviour b && b.awoken && gameObject.activeInHierarchy)
                    EngineLoop.Call(b, value ? "OnEnable" : "OnDisable", null);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) => EngineLoop.StartCoroutine(this, routine, null);
        public void StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public void StopCoroutine(string methodName) => EngineLoop.StopCoroutines(this, methodName);
        public void Invoke(string methodName, float time) => EngineLoop.Invoke(this, methodName, time);

        public void StartCoroutine(string methodName, object value)
        {
            if (gameObject.activeInHierarchy)
                EngineLoop.StartCoroutine(this, (IEnumerator)EngineLoop.Call(this, methodName, value), methodName);
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Vector3 pos;
        internal readonly List<Transform> children = new List<Transform>();
        /// <summary>
        /// Rotation and scale are plain fields: turning or scaling a parent leaves its children as
        /// they were, where in Unity children follow.
        /// </summary>
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        private Transform parentTransform;

        public Transform parent { get => parentTransform; set => SetParent(value); }

        // Children keep their offset when the parent moves.
        public Vector3 position
        {
            get => pos;
            set
            {
                Vector3 shift = value - pos;
                pos = value;
                foreach (Transform child in children)
                    child.position += shift;
            }
        }

        public void SetParent(Transform newParent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Only a direct child's exact name matches; Unity's Transform.Find also follows a
        /// slash-separated path.
        /// </summary>
        public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);
        public void Translate(Vector3 translation) => position += rotation * translation;
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }
}
