// Stand-in for UnityEngine (not Unity): EngineHost, the host's side of the engine (frames, keys, resources,
// scenes, log). Frame order: Start for new scripts, FixedUpdate, Update, Invoke, coroutines, Animator,
// LateUpdate, OnFrame (tweens), WaitForEndOfFrame coroutines, due destroys, scene load.
// Load(build) runs build as a scene load does: Awake/OnEnable wait until build returns, then run in creation
// order (LoadScene uses it), so fields can be wired first.
// Prefabs: build them under EngineHost.NewPrefab(name) (parent first, then AddComponent) or Register them;
// they stay outside the scene and get no messages until instantiated.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>
        /// Each frame advances time by exactly this much (times Time.timeScale), unlike Unity,
        /// where frame times vary with the machine and the load.
        /// </summary>
        public const float FrameTime = 1f / 30f;
        public static readonly List<string> Log = new();
        public static readonly List<string> Sounds = new();
        public static bool QuitRequested;
        public static event Action<float> OnFrame;

        internal static readonly List<GameObject> objects = new();
        internal static readonly List<(Object obj, double at)> destroyQueue = new();
        internal static readonly List<Coroutine> coroutines = new();
        internal static readonly List<Invocation> invokes = new();
        internal static readonly Dictionary<string, Object> resources = new();
        internal static readonly Dictionary<string, Action> scenes = new();
        internal static HashSet<KeyCode> keysDown = new(), keysNext = new();
        internal static int frameCount;
        internal static string sceneToLoad;
        static bool inFrame, booted;
        static int loading;
        internal class Invocation { public MonoBehaviour owner; public string method; public double due, rate; }

        public static void Reset()
        {
            foreach (var go in objects.ToArray()) if (go.transform.parentT == null) DestroyNow(go);
            objects.Clear(); destroyQueue.Clear(); coroutines.Clear(); invokes.Clear();
            resources.Clear(); scenes.Clear(); keysDown.Clear(); keysNext.Clear();
            OnFrame = null; sceneToLoad = null; QuitRequested = false;
            Time.now = Time.unscaledNow = 0; Time.timeScale = 1; Time.deltaTime = FrameTime;
            frameCount = 0;
            Log.Clear(); Sounds.Clear(); logged.Clear(); loading = 0;
            Random.InitState(Random.EnvSeed);
        }

        public static void Boot()
        {
            if (booted) return;
            booted = true;
            var seen = new HashSet<string>();
            var asms = AppDomain.CurrentDomain.GetAssemblies().ToList();
            foreach (var a in asms.ToArray())
                foreach (var r in a.GetReferencedAssemblies())
                    if (!r.Name.StartsWith("System") && !r.Name.StartsWith("Microsoft") && r.Name != "netstandard" && r.Name != "mscorlib")
                        try { asms.Add(Assembly.Load(r)); } catch { }
            foreach (var a in asms.Distinct())
            {
                if (!seen.Add(a.FullName) || a.IsDynamic || !a.GetReferencedAssemblies().Any(r => r.Name == "UnityEngine")) continue;
                Type[] types;
                try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (var t in types)
                    foreach (var m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute)) && !m.ContainsGenericParameters)
                            try { m.Invoke(null, null); } catch (TargetInvocationException e) { Exception(e.InnerException); }
            }
        }

        public static void Load(Action build)
        {
            loading++;
            try { build(); }
            finally { loading--; }
            if (loading == 0) foreach (var go in objects.ToArray()) foreach (var c in go.components.ToArray()) Refresh(c);
        }

        public static GameObject NewPrefab(string name) => new GameObject(name) { prefab = true };

        public static void Register(string name, Object obj)
        {
            if (obj is GameObject go)
            {
                var root = go.transform.root.gameObject;
                root.prefab = true;
                foreach (var b in root.GetComponentsInChildren<Behaviour>(true)) b.running = false;
            }
            resources[name] = obj;
        }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        public static void PressKey(KeyCode key) => keysNext.Add(key);

        public static void Focus(bool hasFocus) => Broadcast("OnApplicationFocus", hasFocus);

        public static void Advance(float seconds)
        {
            int n = (int)Math.Ceiling(seconds / FrameTime - 1e-3);
            if (n > 0) Step(n);
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) Frame();
        }

        static void Frame()
        {
            inFrame = true;
            frameCount++;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.now += (double)FrameTime * Time.timeScale;
            Time.unscaledNow += FrameTime;
            keysDown = keysNext; keysNext = new HashSet<KeyCode>();
            var all = Behaviours();
            foreach (var b in all)
                if (b.running && !b.started && !b.destroyed)
                {
                    b.started = true;
                    if (Call(b, "Start") is System.Collections.IEnumerator e && b is MonoBehaviour mb && b.gameObject.activeInHierarchy) mb.StartCoroutine(e);
                }
            // FixedUpdate runs exactly once per frame while timeScale is above zero, unlike Unity,
            // which runs it on its own fixed timestep and so may run it zero or several times in
            // one frame.
            if (Time.timeScale > 0) Run(all, "FixedUpdate");
            Run(all, "Update");
            foreach (var inv in invokes.ToArray())
            {
                if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
                if (Time.now < inv.due - Time.Eps || !invokes.Contains(inv)) continue;
                if (inv.rate < 0) invokes.Remove(inv); else inv.due += Math.Max(inv.rate, 1e-4);
                var m = Method(inv.owner.GetType(), inv.method, 0);
                if (m == null) { LogOnce("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called."); continue; }
                Invoke(inv.owner, m, null);
            }
            RunCoroutines(false);
            foreach (var a in all.OfType<Animator>()) if (a.running && !a.destroyed) a.Update(Time.deltaTime);
            Run(all, "LateUpdate");
            try { OnFrame?.Invoke(Time.deltaTime); } catch (Exception e) { Exception(e); }
            RunCoroutines(true);
            foreach (var d in destroyQueue.ToArray())
                if (d.at <= Time.now + Time.Eps) { destroyQueue.Remove(d); DestroyNow(d.obj); }
            keysDown.Clear();
            inFrame = false;
            if (sceneToLoad != null) LoadScene();
        }

        static Behaviour[] Behaviours()
        {
            var list = new List<Behaviour>();
            foreach (var go in objects.ToArray())
                foreach (var c in go.components) if (c is Behaviour b) list.Add(b);
            return list.ToArray();
        }

        static void Run(Behaviour[] all, string message)
        {
            foreach (var b in all) if (b.running && b.started && !b.destroyed) Call(b, message);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            coroutines.RemoveAll(c => c.done);
            foreach (var c in coroutines.ToArray()) if (c.Ready(endOfFrame)) c.Step();
        }

        static void Broadcast(string message, object arg)
        {
            foreach (var b in Behaviours()) if (b.running && !b.destroyed) Call(b, message, arg);
        }

        internal static void SendMessage(GameObject go, string method, object arg)
        {
            foreach (var c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour)) continue;
                // A script without the method is skipped, and if no script on the object has it,
                // nothing is reported, whereas Unity reports an animation event or SendMessage
                // that finds no receiver.
                var m = Method(c.GetType(), method, 1) ?? Method(c.GetType(), method, 0);
                if (m == null) continue;
                var ps = m.GetParameters();
                object a = ps.Length == 0 ? null : arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null);
                Invoke(c, m, ps.Length == 0 ? null : new[] { a });
            }
        }

        internal static void LoadScene(string name)
        {
            if (!scenes.ContainsKey(name)) { Debug.LogError("Scene '" + name + "' couldn't be loaded."); return; }
            sceneToLoad = name;
            // Called outside a frame, the scene is swapped at once, before this returns, while
            // Unity's LoadScene never completes immediately but finishes on the next frame; called
            // during a frame, the load waits until the end of that frame.
            if (!inFrame) LoadScene();
        }

        static void LoadScene()
        {
            var build = scenes[sceneToLoad];
            sceneToLoad = null;
            foreach (var go in objects.ToArray())
                if (go.transform.parentT == null && !go.prefab) DestroyNow(go);
            Load(build);
        }

        // ---- lifecycle ----
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new();
        internal static MethodInfo Method(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args && !x.ContainsGenericParameters);
            return methods[(type, name, args)] = m;
        }

        internal static object Call(Component c, string message, object arg = null)
        {
            var m = Method(c.GetType(), message, arg == null ? 0 : 1);
            return m == null ? null : Invoke(c, m, arg == null ? null : new[] { arg });
        }

        static object Invoke(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Exception(e.InnerException); return null; }
        }

        internal static void Exception(Exception e)
        {
            var s = e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace;
            Log.Add(s);
            Console.Error.WriteLine(s);
        }

        static readonly HashSet<string> logged = new();
        static void LogOnce(string s) { if (logged.Add(s)) Debug.LogError(s); }

        internal static void Refresh(GameObject go)
        {
            foreach (var c in go.components.ToArray()) Refresh(c);
            foreach (var ch in go.transform.children.ToArray()) if (!ch.destroyed) Refresh(ch.gameObject);
        }

        internal static void Refresh(Component c)
        {
            if (!(c is Behaviour b) || b.destroyed || loading > 0) return;
            if (b.gameObject.activeInHierarchy)
            {
                if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
                if (b.enabledSelf && !b.running && !b.destroyed && b.gameObject.activeInHierarchy) { b.running = true; Call(b, "OnEnable"); }
            }
            else Disable(b, true);
            if (!b.enabledSelf) Disable(b, false);
        }

        static void Disable(Behaviour b, bool stopCoroutines)
        {
            if (stopCoroutines) foreach (var co in coroutines) if (co.owner == (object)b) co.done = true;
            if (!b.running) return;
            b.running = false;
            Call(b, "OnDisable");
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                var all = new List<GameObject>();
                void Walk(Transform t) { all.Add(t.gameObject); foreach (var c in t.children.ToArray()) Walk(c); }
                Walk(go.transform);
                foreach (var g in all) foreach (var b in g.components.OfType<Behaviour>().ToArray()) Disable(b, true);
                foreach (var g in all) foreach (var b in g.components.OfType<Behaviour>().ToArray()) if (b.awoken) Call(b, "OnDestroy");
                go.transform.parentT?.children.Remove(go.transform);
                foreach (var g in all)
                {
                    g.destroyed = true;
                    foreach (var c in g.components) c.destroyed = true;
                    objects.Remove(g);
                }
            }
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not allowed.");
            else if (obj is Component c)
            {
                if (c is Behaviour b) { Disable(b, true); if (b.awoken) Call(b, "OnDestroy"); }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }
    }
}
