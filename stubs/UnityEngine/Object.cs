// Stand-in for UnityEngine (not Unity): Object, GameObject, Component, Behaviour, MonoBehaviour, attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        string _name = "";
        internal bool destroyed;
        public string name { get => GetName(); set => SetName(value); }
        internal virtual string GetName() => _name;
        internal virtual void SetName(string v) => _name = v;
        /// <summary>
        /// The bare type name is used here, so a GameObject named Cube prints as "Cube
        /// (GameObject)" where Unity prints "Cube (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() => name + " (" + GetType().Name + ")";

        static bool IsNull(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (!IsNull(obj)) EngineHost.destroyQueue.Add((obj, Time.now + t));
        }
        internal static IEnumerable<T> FindAll<T>()
        {
            foreach (var go in EngineHost.objects.ToArray()) foreach (var c in go.components.ToArray()) if (c is T t) yield return t;
        }
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var go in EngineHost.objects)
                if (go.activeInHierarchy)
                    foreach (var c in go.components) if (c is T t && !(c is Behaviour b && !b.enabled)) return t;
            return null;
        }

        public static T Instantiate<T>(T original) where T : Object => Clone(original, null, true);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Clone(original, parent, false);

        static T Clone<T>(T original, Transform parent, bool worldStays) where T : Object
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                var copy = (Object)RuntimeHelpers.GetUninitializedObject(original.GetType());
                CopyFields(original, copy, null);
                copy.name = original.name + "(Clone)";
                return (T)copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var root = CloneGo(src, map);
            root.name = src.name + "(Clone)";
            foreach (var kv in map.ToArray())
                if (kv.Key is Component c && !(c is Transform)) CopyFields(c, (Object)kv.Value, map);
            foreach (var kv in map.ToArray()) if (kv.Value is Component c) c.OnCloned();
            var rt = root.transform;
            if (parent == null || worldStays)
            {
                rt.localPosition = src.transform.position; rt.localScale = src.transform.lossyScale;
                rt.localEulerAngles = src.transform.eulerAngles;
            }
            if (parent != null) rt.SetParentRaw(parent, worldStays);
            EngineHost.Refresh(root);
            return (T)map[original];
        }

        static GameObject CloneGo(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, src.transform.GetType(), false);
            map[src] = go;
            go.activeSelf = src.activeSelf;
            var t = go.transform; var st = src.transform;
            map[st] = t;
            t.localPosition = st.localPosition; t.localScale = st.localScale; t.localEulerAngles = st.localEulerAngles;
            if (t is RectTransform r) r.sizeDelta = ((RectTransform)st).sizeDelta;
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                var n = (Component)RuntimeHelpers.GetUninitializedObject(c.GetType());
                n.gameObject = go;
                if (c is Behaviour b) ((Behaviour)n).enabledSelf = b.enabledSelf;
                go.components.Add(n);
                map[c] = n;
            }
            foreach (var ch in st.children)
            {
                var cg = CloneGo(ch.gameObject, map);
                cg.transform.parentT = t; t.children.Add(cg.transform);
            }
            return go;
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new();
        internal static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var f)) return f;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
            return fieldCache[type] = list.ToArray();
        }

        static void CopyFields(Object from, Object to, Dictionary<object, object> map)
        {
            // Every instance field is copied here, private and unserialized ones included, with
            // references into the cloned hierarchy swapped for their clones; Unity copies only
            // serialized fields, so its clones start other fields from their initializers instead
            // of the source's values.
            foreach (var f in Fields(from.GetType())) f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (map != null && map.TryGetValue(v, out var m)) return m;
            if (v is Array a && !a.GetType().GetElementType().IsValueType)
            {
                var na = (Array)a.Clone();
                for (int i = 0; i < na.Length; i++) na.SetValue(Remap(na.GetValue(i), map), i);
                return na;
            }
            if (v is Array va) return va.Clone();
            if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(v.GetType());
                foreach (var e in l) nl.Add(Remap(e, map));
                return nl;
            }
            if (v is Events.UnityEventBase ev) return ev.CloneWith(d => RemapDelegate(d, map));
            return v;
        }

        // A listener bound to an object of the hierarchy is bound to its clone.
        static Delegate RemapDelegate(Delegate d, Dictionary<object, object> map)
        {
            if (d.Target == null || map == null || d.Method.IsStatic || d.GetInvocationList().Length > 1 || !map.TryGetValue(d.Target, out var nt)) return d;
            return Delegate.CreateDelegate(d.GetType(), nt, d.Method);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new();
        internal bool activeSelfField = true, prefab;
        public GameObject(string name) : this(name, typeof(Transform), true) { }
        public GameObject(string name, params Type[] components) : this(name, components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform), true)
        {
            foreach (var t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }
        internal GameObject(string name, Type transformType, bool live)
        {
            this.name = name;
            var t = (Transform)Activator.CreateInstance(transformType, true);
            t.gameObject = this;
            components.Add(t);
            EngineHost.objects.Add(this);
        }
        public Transform transform => (Transform)components[0];
        public bool activeSelf { get => activeSelfField; internal set => activeSelfField = value; }
        internal bool activeChain => activeSelfField && (transform.parentT == null || transform.parentT.gameObject.activeChain);
        public bool activeInHierarchy => !destroyed && activeChain && !transform.root.gameObject.prefab;
        public void SetActive(bool value)
        {
            if (destroyed || activeSelfField == value) return;
            activeSelfField = value;
            EngineHost.Refresh(this);
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform)) return transform is RectTransform r0 ? r0 : transform.ToRect();
            if (type.Namespace == "UnityEngine.UI" && !(transform is RectTransform)) transform.ToRect();
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            foreach (var f in Fields(type))
            {
                if (f.IsInitOnly || f.GetValue(c) != null) continue;
                if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
            }
            components.Add(c);
            EngineHost.Refresh(c);
            return c;
        }
        public T GetComponent<T>() => transform.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => transform.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => transform.GetComponentsInChildren<T>(includeInactive);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        internal override string GetName() => gameObject?.name;
        internal override void SetName(string v) => gameObject.name = v;
        internal virtual void OnCloned() { }
        public T GetComponent<T>()
        {
            foreach (var c in gameObject.components) if (c is T t) return t;
            return default;
        }
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public void SendMessage(string methodName, object value = null) => EngineHost.SendMessage(gameObject, methodName, value);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(transform, list, includeInactive);
            return list.ToArray();
        }
        static void Collect<T>(Transform t, List<T> list, bool inactive)
        {
            if (!inactive && !t.gameObject.activeChain) return;
            foreach (var c in t.gameObject.components) if (c is T x) list.Add(x);
            foreach (var ch in t.children) Collect(ch, list, inactive);
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledSelf = true, awoken, running, started;
        public bool enabled
        {
            get => enabledSelf;
            set { if (enabledSelf == value) return; enabledSelf = value; EngineHost.Refresh(this); }
        }
        public bool isActiveAndEnabled => enabledSelf && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) => Debug.Log(message);
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = this };
            co.stack.Push(routine);
            EngineHost.coroutines.Add(co);
            co.Step();
            return co;
        }
        public void Invoke(string methodName, float time) => EngineHost.invokes.Add(new EngineHost.Invocation { owner = this, method = methodName, due = Time.now + time, rate = -1 });
        public void InvokeRepeating(string methodName, float time, float repeatRate) => EngineHost.invokes.Add(new EngineHost.Invocation { owner = this, method = methodName, due = Time.now + time, rate = repeatRate });
    }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new();
        internal bool done;
        internal object wait;
        internal double resumeAt;
        internal int frame;

        internal bool Ready(bool endOfFrame)
        {
            if (done) return false;
            if (wait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || frame >= EngineHost.frameCount) return false;
            if (wait is WaitForSeconds) return Time.now >= resumeAt - Time.Eps;
            if (wait is Coroutine c) return c.done;
            return true;
        }

        internal void Step()
        {
            while (!done)
            {
                if (owner.destroyed) { done = true; return; }
                var top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { EngineHost.Exception(e); done = true; return; }
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0) done = true;
                    continue;
                }
                var cur = top.Current;
                if (cur is IEnumerator inner) { stack.Push(inner); continue; }
                wait = cur; frame = EngineHost.frameCount;
                if (cur is WaitForSeconds w) resumeAt = Time.now + w.seconds;
                return;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
        /// <summary>
        /// Only the parameterless form exists here; Unity also offers a constructor taking the
        /// space height.
        /// </summary>
        public SpaceAttribute() { }
    }
    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    [AttributeUsage(AttributeTargets.Method)] public class RuntimeInitializeOnLoadMethodAttribute : Attribute { }
}
