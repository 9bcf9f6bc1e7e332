// Stand-in for the engine's player loop: lifecycle messages, SendMessage, Invoke, coroutines,
// Instantiate, Destroy and scene loading from builders the host registers. Not the engine itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal MonoBehaviour m_Owner;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal float m_ResumeAt;
        internal bool m_Done;
    }

    /// <summary>The host's side of the engine: it steps frames and registers scenes and prefabs.</summary>
    public static class Engine
    {
        internal sealed class Pending
        {
            public readonly MonoBehaviour Target; public readonly string Method; public readonly float Time;
            public Pending(MonoBehaviour target, string method, float time) { Target = target; Method = method; Time = time; }
        }

        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<Pending> s_Invokes = new List<Pending>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> s_DelayedDestroys = new List<KeyValuePair<Object, float>>();
        static readonly List<string> s_SceneNames = new List<string>();
        static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        static readonly List<AsyncOperation> s_Loads = new List<AsyncOperation>();
        static readonly Dictionary<Tuple<Type, string>, MethodInfo> s_Methods = new Dictionary<Tuple<Type, string>, MethodInfo>();

        /// <summary>Destroys everything and forgets scenes, resources, time and input: a fresh engine.</summary>
        public static void Reset()
        {
            foreach (GameObject g in s_Objects.ToList()) DestroyNow(g);
            s_Objects.Clear(); s_Invokes.Clear(); s_Coroutines.Clear(); s_DelayedDestroys.Clear();
            s_SceneNames.Clear(); s_Scenes.Clear(); s_Loads.Clear();
            Resources.s_Registered.Clear();
            Time.time = 0f; Time.deltaTime = 0f;
            Input.s_Down.Clear(); Input.s_Pressed.Clear();
            PlayerPrefs.Reload();
        }

        /// <summary>Makes a prefab: a root kept out of the scene, so nothing on it or under it runs.</summary>
        public static GameObject Prefab(string name) { return new GameObject(name, true); }

        public static void RegisterScene(string name, Action builder)
        {
            if (!s_Scenes.ContainsKey(name)) s_SceneNames.Add(name);
            s_Scenes[name] = builder;
        }

        public static void AddResource(string path, Object asset) { Resources.s_Registered[path] = asset; }

        /// <summary>The scene's objects that are active, in the order they were made.</summary>
        public static List<GameObject> ActiveObjects() { return s_Objects.Where(g => g.inScene && g.activeInHierarchy).ToList(); }

        /// <summary>Steps one frame of dt seconds: Start, Update, Invoke, coroutines, delayed destroys, scene loads.</summary>
        public static void Step(float dt)
        {
            Time.deltaTime = dt;
            Time.time += dt;
            Input.s_Down = new HashSet<KeyCode>(Input.s_Pressed);
            Input.s_Pressed.Clear();
            foreach (MonoBehaviour b in Running().Where(b => !b.m_Started).ToList())
            {
                if (b.m_Destroyed) continue;
                b.m_Started = true;
                Call(b, "Start", null);
            }
            foreach (MonoBehaviour b in Running().Where(b => b.m_Started).ToList())
            {
                if (!b.m_Destroyed) Call(b, "Update", null);
            }
            foreach (Pending p in s_Invokes.Where(p => p.Time <= Time.time).OrderBy(p => p.Time).ToList())
            {
                s_Invokes.Remove(p);
                if (!p.Target.m_Destroyed) Call(p.Target, p.Method, null);
            }
            foreach (Coroutine c in s_Coroutines.ToList())
            {
                if (!c.m_Done && !c.m_Owner.m_Destroyed && Ready(c)) Advance(c);
            }
            s_Coroutines.RemoveAll(c => c.m_Done || c.m_Owner.m_Destroyed);
            foreach (var d in s_DelayedDestroys.Where(d => d.Value <= Time.time).ToList())
            {
                s_DelayedDestroys.Remove(d);
                DestroyNow(d.Key);
            }
            foreach (AsyncOperation op in s_Loads.ToList())
            {
                op.progress = Math.Min(0.9f, op.progress + 0.1f);
                if (op.progress >= 0.9f && op.allowSceneActivation)
                {
                    s_Loads.Remove(op);
                    LoadNow(op.m_Scene);
                    op.progress = 1f;
                    op.isDone = true;
                }
            }
            Input.s_Down.Clear();
        }

        static IEnumerable<MonoBehaviour> Running()
        {
            return s_Objects.Where(g => g.inScene && g.activeInHierarchy)
                .SelectMany(g => g.m_Components.OfType<MonoBehaviour>()).Where(b => b.m_Enabled && b.m_Awoken);
        }

        internal static AsyncOperation Load(string scene, bool async)
        {
            var op = new AsyncOperation { m_Scene = scene, allowSceneActivation = !async, progress = async ? 0f : 0.9f };
            s_Loads.Add(op);
            return op;
        }

        static void LoadNow(string scene)
        {
            Action builder;
            if (!s_Scenes.TryGetValue(scene, out builder))
            {
                Debug.LogError("Scene '" + scene + "' couldn't be loaded: it is not registered.");
                return;
            }
            foreach (GameObject g in s_Objects.Where(g => g.inScene && g.transform.parent == null && !g.m_Kept).ToList())
            {
                DestroyNow(g);
            }
            builder();
            int index = s_SceneNames.IndexOf(scene);
            foreach (MonoBehaviour b in Running().ToList())
            {
                if (!b.m_Destroyed) Call(b, "OnLevelWasLoaded", index);
            }
        }

        // ---- lifecycle and messages ----

        /// <summary>Sends Awake (once) and OnEnable to every behaviour that has just become active.</summary>
        internal static void Wake(GameObject g)
        {
            if (!g.inScene || !g.activeInHierarchy) return;
            foreach (Component c in g.m_Components.ToList())
            {
                var b = c as MonoBehaviour;
                if (b == null || b.m_Destroyed || !g.activeInHierarchy) continue;
                if (!b.m_Awoken)
                {
                    b.m_Awoken = true;
                    Call(b, "Awake", null);
                }
                if (b.m_Enabled && !b.m_EnabledSent && !b.m_Destroyed && g.activeInHierarchy)
                {
                    b.m_EnabledSent = true;
                    Call(b, "OnEnable", null);
                }
            }
            foreach (Transform child in g.transform.m_Children.ToList()) Wake(child.gameObject);
        }

        internal static void Sleep(GameObject g)
        {
            foreach (MonoBehaviour b in g.m_Components.OfType<MonoBehaviour>().Where(b => b.m_EnabledSent).ToList())
            {
                b.m_EnabledSent = false;
                Call(b, "OnDisable", null);
            }
            foreach (Transform child in g.transform.m_Children.ToList()) Sleep(child.gameObject);
        }

        /// <summary>Finds a message on the class or its base classes, private ones included.</summary>
        static MethodInfo FindMethod(Type type, string name)
        {
            var key = Tuple.Create(type, name);
            MethodInfo found;
            if (s_Methods.TryGetValue(key, out found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethods(flags).Where(m => m.Name == name && m.GetParameters().Length <= 1)
                    .OrderByDescending(m => m.GetParameters().Length).FirstOrDefault();
            }
            return s_Methods[key] = found;
        }

        /// <summary>Calls a message if the behaviour has it; an exception is logged, as the engine does.</summary>
        static bool Call(MonoBehaviour b, string method, object value)
        {
            MethodInfo m = FindMethod(b.GetType(), method);
            if (m == null) return false;
            object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
            try
            {
                var routine = m.Invoke(b, args) as IEnumerator;
                if (routine != null) b.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        internal static void SendMessage(GameObject g, string method, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (MonoBehaviour b in g.m_Components.OfType<MonoBehaviour>().ToList())
            {
                if (!b.m_Destroyed) received |= Call(b, method, value);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + method + " has no receiver!");
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { m_Owner = owner };
            c.m_Stack.Push(routine);
            Advance(c);
            if (!c.m_Done) s_Coroutines.Add(c);
            return c;
        }

        static bool Ready(Coroutine c)
        {
            if (c.m_Wait is WaitForSeconds) return Time.time >= c.m_ResumeAt;
            if (c.m_Wait is AsyncOperation) return ((AsyncOperation)c.m_Wait).isDone;
            if (c.m_Wait is Coroutine) return ((Coroutine)c.m_Wait).m_Done;
            // A WWW blocks the whole step here until its request ends, unlike Unity, which keeps
            // running frames and resumes the coroutine once the download is done.
            if (c.m_Wait is WWW) ((WWW)c.m_Wait).Wait();
            return true;
        }

        static void Advance(Coroutine c)
        {
            while (!c.m_Done)
            {
                IEnumerator top = c.m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.m_Done = true;
                    return;
                }
                if (c.m_Done) return;
                if (!more)
                {
                    c.m_Stack.Pop();
                    c.m_Done = c.m_Stack.Count == 0;
                    continue;
                }
                if (top.Current is IEnumerator)
                {
                    c.m_Stack.Push((IEnumerator)top.Current);
                    continue;
                }
                c.m_Wait = top.Current;
                if (c.m_Wait is WaitForSeconds) c.m_ResumeAt = Time.time + ((WaitForSeconds)c.m_Wait).m_Seconds;
                return;
            }
        }

        // ---- Instantiate and Destroy ----

        /// <summary>Clones a tree with its components; serialized fields pointing into the tree point at the clones.</summary>
        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<object, object>();
            GameObject root = CloneTree(original, null, map);
            root.name = original.name + "(Clone)";
            foreach (var pair in map.ToList())
            {
                var from = pair.Key as Component;
                if (from == null || from is Transform) continue;
                for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Only public fields that are not readonly, plus m_Enabled, are copied
                        // here, unlike Unity, which also copies private fields marked
                        // SerializeField; a field holding a plain class instance shares that same
                        // instance with the clone, where Unity gives the clone its own copy of a
                        // serializable class.
                        bool serialized = (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly) || f.Name == "m_Enabled";
                        if (serialized) f.SetValue(pair.Value, Remap(f.GetValue(from), map));
                    }
                }
            }
            Wake(root);
            return root;
        }

        static GameObject CloneTree(GameObject from, GameObject parent, Dictionary<object, object> map)
        {
            var g = new GameObject(from.name) { m_Active = from.m_Active };
            if (parent != null) g.transform.SetParentQuiet(parent.transform);
            g.transform.localPosition = from.transform.localPosition;
            g.transform.localScale = from.transform.localScale;
            g.transform.localEulerAngles = from.transform.localEulerAngles;
            map[from] = g;
            map[from.transform] = g.transform;
            foreach (Component c in from.m_Components.Where(c => !(c is Transform)))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(g);
                g.m_Components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in from.transform.m_Children) CloneTree(child.gameObject, g, map);
            return g;
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            object mapped;
            if (value is Object && map.TryGetValue(value, out mapped)) return mapped;
            var array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            var list = value as IList;
            if (list != null && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }

        /// <summary>
        /// Destroy with no delay tears the object down at once, sending OnDestroy before the call
        /// returns, unlike Unity, which waits until after the current frame's update loop.
        /// </summary>
        internal static void Destroy(Object obj, float t)
        {
            if (obj is null) return;
            if (t > 0f) s_DelayedDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
            else DestroyNow(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            var g = obj as GameObject;
            if (g == null)
            {
                var c = obj as Component;
                if (c is MonoBehaviour && ((MonoBehaviour)c).m_Awoken) Call((MonoBehaviour)c, "OnDestroy", null);
                if (c != null) c.gameObject.m_Components.Remove(c);
                obj.m_Destroyed = true;
                return;
            }
            foreach (Transform child in g.transform.m_Children.ToList()) DestroyNow(child.gameObject);
            // Only OnDestroy is sent to the behaviours here; Unity first sends OnDisable to those
            // that are enabled and active.
            foreach (MonoBehaviour b in g.m_Components.OfType<MonoBehaviour>().Where(b => b.m_Awoken).ToList()) Call(b, "OnDestroy", null);
            foreach (Component c in g.m_Components) c.m_Destroyed = true;
            g.transform.SetParentQuiet(null);
            g.m_Destroyed = true;
            s_Objects.Remove(g);
        }
    }
}
