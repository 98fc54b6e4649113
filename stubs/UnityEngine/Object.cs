// Stand-in for the Unity engine's object model (Unity is not rebuilt): objects, components, the
// transform hierarchy and Instantiate/Destroy, with the engine messages sent as Unity sends them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideAndDontSave = 61 }

    public class Object
    {
        static int s_nextId;
        readonly int m_id = ++s_nextId;
        internal bool m_destroyed;
        string m_name = "";

        public HideFlags hideFlags { get; set; }
        public virtual string name { get { return m_name; } set { m_name = value; } }

        public int GetInstanceID() { return m_id; }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.m_destroyed, bNull = (object)b == null || b.m_destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && m_destroyed; }
        public override int GetHashCode() { return m_id; }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        /// <summary>
        /// Copies the object's whole hierarchy. The serialized fields (public or [SerializeField])
        /// of each component are copied, and references into the copied hierarchy are pointed at
        /// the copies.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            var go = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = clone(go, map);
            foreach (var pair in map)
            {
                if (!(pair.Key is Component))
                    continue;
                for (var t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsNotSerialized || !f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
                            continue;
                        var v = f.GetValue(pair.Key);
                        Object mapped;
                        if (v is Object && map.TryGetValue((Object)v, out mapped))
                            v = mapped;
                        f.SetValue(pair.Value, v);
                    }
            }
            copy.name = go.name + "(Clone)";
            copy.transform.SetParent(parent, worldPositionStays);
            if (copy.activeInHierarchy)
                Engine.Activate(copy);
            return original is GameObject ? (T)(Object)copy : (T)map[original];
        }

        static GameObject clone(GameObject go, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(go.name, go.transform is RectTransform ? typeof(RectTransform) : null) { layer = go.layer };
            copy.m_activeSelf = go.m_activeSelf;
            map[go] = copy;
            map[go.transform] = copy.transform;
            foreach (var c in go.m_components.Skip(1))
                map[c] = copy.AddComponent(c.GetType(), false);
            foreach (var child in go.transform.m_children)
                clone(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        /// <summary>
        /// Destroys at once: OnDisable and OnDestroy are sent and the object then equals null.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj == null)
                return;
            var go = obj as GameObject;
            if (go != null)
            {
                foreach (var child in go.transform.m_children.ToArray())
                    Destroy(child.gameObject);
                foreach (var c in go.m_components)
                    destroy_component(c);
                go.transform.SetParent(null, false);
                Engine.s_objects.Remove(go);
            }
            else if (obj is Component)
            {
                destroy_component((Component)obj);
                ((Component)obj).gameObject.m_components.Remove((Component)obj);
            }
            obj.m_destroyed = true;
        }

        static void destroy_component(Component c)
        {
            var b = c as Behaviour;
            if (b != null && b.m_awoken)
            {
                if (b.isActiveAndEnabled)
                    Engine.Send(b, "OnDisable");
                Engine.Send(b, "OnDestroy");
            }
            Engine.s_behaviours.Remove(b);
            c.m_destroyed = true;
        }

        // No scene is ever unloaded here, so every object already survives.
        public static void DontDestroyOnLoad(Object target) { }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.s_objects.Where(o => o.activeInHierarchy).SelectMany(o => o.m_components).OfType<T>().FirstOrDefault();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;

        public int layer { get; set; }
        public Transform transform { get { return (Transform)m_components[0]; } }
        public bool activeSelf { get { return m_activeSelf; } }
        public bool activeInHierarchy { get { return m_activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = components != null && components.Contains(typeof(RectTransform));
            var t = rect ? new RectTransform() : new Transform();
            t.gameObject = this;
            m_components.Add(t);
            Engine.s_objects.Add(this);
            if (components != null)
                foreach (var type in components.Where(c => c != null && !typeof(Transform).IsAssignableFrom(c)))
                    AddComponent(type);
        }

        public void SetActive(bool value)
        {
            if (value == m_activeSelf)
                return;
            bool was = activeInHierarchy;
            if (!value && was)
                Engine.Deactivate(this);
            m_activeSelf = value;
            if (value && activeInHierarchy)
                Engine.Activate(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type) { return AddComponent(type, true); }

        internal Component AddComponent(Type type, bool awake)
        {
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(rc.m_Type0) == null)
                    AddComponent(rc.m_Type0, awake);
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            m_components.Add(c);
            var b = c as Behaviour;
            if (b != null)
            {
                // The serializer fills event fields that the scene leaves empty.
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
                    if (typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType) && f.GetValue(c) == null)
                        f.SetValue(c, Activator.CreateInstance(f.FieldType));
                Engine.s_behaviours.Add(b);
                if (awake && activeInHierarchy)
                    Engine.Wake(b);
            }
            return c;
        }

        public T GetComponent<T>() { return m_components.OfType<T>().FirstOrDefault(); }

        public Component GetComponent(Type type) { return m_components.FirstOrDefault(type.IsInstanceOfType); }

        public static GameObject Find(string name)
        {
            return Engine.s_objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        internal bool m_awoken, m_started;
        public bool isActiveAndEnabled { get { return !m_destroyed && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Calls the method of that name after delay seconds of frames.</summary>
        public void Invoke(string methodName, float time)
        {
            Engine.s_invokes.Add(Tuple.Create(this, methodName, Time.frameCount + (int)Math.Round(time / Time.deltaTime)));
        }

        public static void print(object message) { Debug.Log(message); }
    }

    public class Transform : Component
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        [SerializeField] Vector3 m_localPosition;
        [SerializeField] Quaternion m_localRotation = Quaternion.identity;
        [SerializeField] Vector3 m_localScale = Vector3.one;

        public Transform parent { get { return m_parent; } set { SetParent(value, true); } }
        public int childCount { get { return m_children.Count; } }
        public Transform GetChild(int index) { return m_children[index]; }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            if (m_parent != null)
                m_parent.m_children.Remove(this);
            m_parent = p;
            if (p != null)
                p.m_children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                var ps = p == null ? Vector3.one : p.lossyScale;
                m_localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
            }
        }

        /// <summary>Finds a descendant by a path of child names such as "Controller/RAY".</summary>
        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
                if ((t = t.m_children.FirstOrDefault(c => c.name == part)) == null)
                    return null;
            return t;
        }

        public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
        public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value; } }
        public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }
        public Vector3 localEulerAngles { get { return m_localRotation.eulerAngles; } set { m_localRotation = Quaternion.Euler(value); } }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
            set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
            set { m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        public Vector3 lossyScale { get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); } }

        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 TransformPoint(Vector3 p)
        {
            p = m_localPosition + m_localRotation * Vector3.Scale(m_localScale, p);
            return m_parent == null ? p : m_parent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (m_parent != null)
                p = m_parent.InverseTransformPoint(p);
            p = Quaternion.Inverse(m_localRotation) * (p - m_localPosition);
            return new Vector3(p.x / m_localScale.x, p.y / m_localScale.y, p.z / m_localScale.z);
        }

        public Matrix4x4 worldToLocalMatrix
        {
            get
            {
                var inv = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(1 / m_localScale.x, 1 / m_localScale.y, 1 / m_localScale.z))
                    * Matrix4x4.TRS(Vector3.zero, Quaternion.Inverse(m_localRotation), Vector3.one)
                    * Matrix4x4.TRS(-m_localPosition, Quaternion.identity, Vector3.one);
                return m_parent == null ? inv : inv * m_parent.worldToLocalMatrix;
            }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class DefaultExecutionOrder : Attribute
    {
        public int order { get; private set; }
        public DefaultExecutionOrder(int order) { this.order = order; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public readonly float min, max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }

    // Android's Java bridge: nothing runs it here.
    public class AndroidJavaObject
    {
    }
}
