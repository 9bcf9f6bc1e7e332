// Stand-in for the UnityEngine object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform). Not the engine: a plain replacement with only what the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }

    public class Object
    {
        internal bool m_Destroyed;
        public virtual string name { get; set; } = string.Empty;

        static bool IsNull(Object o) { return o is null || o.m_Destroyed; }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object u ? this == u : o is null && IsNull(this); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name; }

        /// <summary>
        /// Only a GameObject can be cloned here: a Component argument throws InvalidCastException,
        /// while Unity clones that component's GameObject and returns the copied component.
        /// </summary>
        public static Object Instantiate(Object original) { return Engine.Clone((GameObject)original); }
        public static void Destroy(Object obj, float t = 0f) { Engine.Destroy(obj, t); }
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject g = obj as GameObject ?? (obj as Component)?.gameObject;
            // The root of the hierarchy is kept even when a child is passed, unlike Unity, which
            // only accepts root objects and warns otherwise.
            if (g != null) g.transform.root.gameObject.m_Kept = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_Active = true, m_Asset, m_Kept;
        public Transform transform { get; }

        public GameObject(string name = "New Game Object") : this(name, false) { }
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            m_Asset = asset;
            transform = new Transform();
            transform.Attach(this);
            m_Components.Add(transform);
            Engine.s_Objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_Active; } }
        public bool activeInHierarchy
        {
            get { return !m_Destroyed && m_Active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }
        internal bool inScene { get { return !m_Destroyed && !transform.root.gameObject.m_Asset; } }

        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            m_Active = value;
            if (value) Engine.Wake(this); else Engine.Sleep(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            m_Components.Add(c);
            Engine.Wake(this);
            return c;
        }
        public T GetComponent<T>() { return m_Components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return m_Components.OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default(T);
            T own = GetComponent<T>();
            if (own != null) return own;
            foreach (Transform child in transform.m_Children.ToList())
            {
                T found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            Engine.SendMessage(this, methodName, value, options);
        }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        /// <summary>Finds an active scene object by name, or by a '/' path from a root object.</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            foreach (GameObject g in Engine.s_Objects.ToList())
            {
                if (g.name != parts[0] || !g.inScene || !g.activeInHierarchy) continue;
                if (parts.Length == 1) return g;
                if (g.transform.parent != null) continue;
                Transform t = g.transform.FindChild(string.Join("/", parts.Skip(1)));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
    }

    public class Component : Object
    {
        GameObject m_GameObject;
        internal virtual void Attach(GameObject g) { m_GameObject = g; }
        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }
        public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                // Disabling sends no OnDisable and leaves m_EnabledSent set, so enabling again
                // later sends no OnEnable either; Unity sends both each time.
                if (value) Engine.Wake(gameObject);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken, m_Started, m_EnabledSent;

        public void Invoke(string methodName, float time) { Engine.s_Invokes.Add(new Engine.Pending(this, methodName, Time.time + time)); }
        public void CancelInvoke(string methodName) { Engine.s_Invokes.RemoveAll(p => p.Target == this && p.Method == methodName); }
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Engine.s_Coroutines.Where(c => c.m_Owner == this)) c.m_Done = true;
        }
    }

    public class Transform : Component
    {
        Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 localEulerAngles { get; set; }

        public Transform parent { get { return m_Parent; } set { SetParent(value); } }
        public Transform root { get { return m_Parent == null ? this : m_Parent.root; } }
        public int childCount { get { return m_Children.Count; } }

        public void SetParent(Transform newParent)
        {
            // Local position, scale and angles stay as they were, so the world placement follows
            // the new parent; Unity's SetParent keeps the world placement by default.
            SetParentQuiet(newParent);
            Engine.Wake(gameObject);
        }
        internal void SetParentQuiet(Transform newParent)
        {
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            m_Parent = newParent;
            if (newParent != null) newParent.m_Children.Add(this);
        }

        /// <summary>Finds a descendant by a '/'-separated path of child names.</summary>
        public Transform FindChild(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.m_Children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }
    }
}
