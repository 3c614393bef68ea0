// Stand-in for Unity's player loop: the frame loop, the script lifecycle, coroutines, Invoke,
// Destroy, Instantiate's copy, SendMessage's delivery, Time and Input (engine not available here).
// The host drives it through EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        const float Frame = 1f / 60f;
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static readonly List<string> reports = new List<string>();
        static readonly List<(Task task, DateTime deadline)> tracked = new List<(Task, DateTime)>();
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly List<Behaviour> pendingStart = new List<Behaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly List<(AsyncOperation op, int frame, Action work)> sceneOps = new List<(AsyncOperation, int, Action)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static bool backPending, paused;
        public static bool HasQuit { get { return quit; } }
        static bool quit;
        internal static int backFrame = -1;
        internal static double gameTime;
        internal static readonly List<SceneData> scenes = new List<SceneData>();
        internal static SceneData activeScene, Persistent;

        static EngineHost() { Reset(); }

        /// <summary>The host sets it: builds a scene's root object by the scene's name.</summary>
        public static Func<string, GameObject> SceneBuilder;

        /// <summary>Application.persistentDataPath: GAME_DATA_DIR, default ~/.local/share/Program.</summary>
        public static string DataDir
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "Program");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static string ResourcesDir { get; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        static partial void ResetServices();

        public static void Report(string kind, string text) { lock (reports) reports.Add(kind + ": " + text); }

        public static List<string> TakeReports()
        {
            lock (reports)
            {
                var taken = new List<string>(reports);
                reports.Clear();
                return taken;
            }
        }

        /// <summary>Network work in flight: frames wait (real time, at most 20 s from now) until it is over.</summary>
        public static void Track(Task task) { lock (tracked) tracked.Add((task, DateTime.UtcNow.AddSeconds(20))); }

        /// <summary>Destroys every object at once and starts time, input, scenes and the services afresh.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null)
                    DestroyNow(go);
            objects.Clear();
            behaviours.Clear();
            pendingStart.Clear();
            coroutines.Clear();
            invokes.Clear();
            doomed.Clear();
            sceneOps.Clear();
            lock (tracked) tracked.Clear();
            scenes.Clear();
            activeScene = new SceneData("Untitled") { loaded = true };
            scenes.Add(activeScene);
            Persistent = new SceneData("DontDestroyOnLoad") { loaded = true };
            Time.frameCount = 0;
            Time.timeScale = 1f;
            Time.deltaTime = 0f;
            gameTime = 0f;
            backPending = paused = quit = false;
            backFrame = -1;
            ResetServices();
            TakeReports();
        }

        public static void PressBack() { backPending = true; }

        public static void Pause()
        {
            paused = true;
            SendToAll("OnApplicationPause", true);
        }

        public static void Resume()
        {
            paused = false;
            SendToAll("OnApplicationPause", false);
        }

        /// <summary>OnApplicationQuit to every live behaviour, then every object is destroyed; no frame runs after.</summary>
        public static void Quit()
        {
            if (quit)
                return;
            SendToAll("OnApplicationQuit", null);
            quit = true;
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null)
                    DestroyNow(go);
        }

        /// <summary>Runs frames until seconds of game time have passed (real frames while time is stopped).</summary>
        public static void Run(float seconds)
        {
            double done = 0;
            while (done < seconds - 1e-6 && !quit && !paused)
            {
                Step();
                done += Time.timeScale > 0f ? Time.deltaTime : Frame;
            }
        }

        /// <summary>One frame, in Unity's order. Nothing runs while the app is paused (in the background) or after Quit.</summary>
        public static void Step()
        {
            if (paused || quit)
                return;
            WaitForTracked();
            Time.frameCount++;
            Time.deltaTime = Frame * Time.timeScale;
            gameTime += Time.deltaTime;
            if (backPending)
            {
                backFrame = Time.frameCount;
                backPending = false;
            }
            RunSceneOps();
            foreach (Behaviour b in pendingStart.ToArray())
            {
                if (b.destroyed)
                    pendingStart.Remove(b);
                else if (b.enabledCalled)
                {
                    // Start once, before the behaviour's first Update, and only while it is enabled and active.
                    pendingStart.Remove(b);
                    b.started = true;
                    Call(b, "Start");
                }
            }
            CallAll(false);
            foreach (var inv in invokes.ToArray())
            {
                if (inv.owner.destroyed)
                    invokes.Remove(inv);
                else if (gameTime >= inv.at - 1e-6 && invokes.Remove(inv))
                    Call(inv.owner, inv.method);
            }
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && !(c.wait is WaitForEndOfFrame) && Ready(c))
                    Advance(c);
            CallAll(true);
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && c.wait is WaitForEndOfFrame)
                    Advance(c);
            foreach (Object d in doomed.ToArray())
                if (doomed.Remove(d))
                    DestroyNow(d);
            behaviours.RemoveAll(b => b.destroyed);
        }

        static void WaitForTracked()
        {
            List<(Task task, DateTime deadline)> all;
            lock (tracked)
                all = tracked.ToList();
            foreach (var t in all)
            {
                TimeSpan left = t.deadline - DateTime.UtcNow;
                try { t.task.Wait(left > TimeSpan.Zero ? left : TimeSpan.Zero); } catch (Exception) { }
            }
            lock (tracked)
                tracked.RemoveAll(t => t.task.IsCompleted || DateTime.UtcNow >= t.deadline);
        }

        // ---------------------------------------------------------------- objects and lifecycle

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            go.sceneData = activeScene; // as in Unity, new objects go to the active scene
        }

        internal static void Register(Component c)
        {
            if (!(c is Behaviour b))
                return;
            behaviours.Add(b);
            b.update = FindMethod(b.GetType(), "Update", 0);
            b.lateUpdate = FindMethod(b.GetType(), "LateUpdate", 0);
        }

        internal static IEnumerable<GameObject> Objects() { return objects.ToList(); } // destroyed objects leave the list at once

        internal static IEnumerable<Component> ActiveComponents(Type type)
        {
            return Objects().Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents(type));
        }

        internal static SceneData SceneOf(GameObject go)
        {
            Transform t = go.transform;
            while (t.parent != null)
                t = t.parent;
            return t.gameObject.sceneData;
        }

        /// <summary>Brings every behaviour under go in line with its active/enabled state, parents first.</summary>
        internal static void Refresh(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is Behaviour b)
                    Sync(b);
            foreach (Transform child in go.transform.children.ToArray())
                Refresh(child.gameObject);
        }

        /// <summary>
        /// Unity's rules: Awake once, the first time the object is active (even when the behaviour is disabled);
        /// OnEnable/OnDisable as (enabled and active) turns on/off; coroutines end when the object goes inactive.
        /// </summary>
        internal static void Sync(Behaviour b)
        {
            if (b.destroyed)
                return;
            if (!b.awoken && b.gameObject.activeInHierarchy)
            {
                b.awoken = true;
                pendingStart.Add(b);
                Call(b, "Awake");
                if (b.destroyed)
                    return;
            }
            bool active = b.gameObject.activeInHierarchy;
            bool on = active && b.on;
            if (on != b.enabledCalled)
            {
                b.enabledCalled = on;
                Call(b, on ? "OnEnable" : "OnDisable");
            }
            if (!active && b is MonoBehaviour mb)
                StopRoutines(c => c.owner == mb);
        }

        /// <summary>Update or LateUpdate of every started behaviour that is enabled and active.</summary>
        static void CallAll(bool late)
        {
            foreach (Behaviour b in behaviours.ToArray())
            {
                MethodInfo m = late ? b.lateUpdate : b.update;
                if (m != null && b.started && b.enabledCalled && !b.destroyed)
                    Invoke(b, m, null);
            }
        }

        static void SendToAll(string hook, object arg)
        {
            foreach (Behaviour b in behaviours.ToArray())
                if (!b.destroyed && b.gameObject.activeInHierarchy)
                    Call(b, hook, arg);
        }

        /// <summary>A method by name and parameter count, any visibility, declared on the type or a base type.</summary>
        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            var key = (type, name, args);
            if (!methods.TryGetValue(key, out MethodInfo found))
            {
                for (Type t = type; t != null && found == null; t = t.BaseType)
                    found = t.GetMethods(Any).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
                methods[key] = found;
            }
            return found;
        }

        /// <summary>Calls a lifecycle method if the behaviour has it; an IEnumerator result runs as a coroutine.</summary>
        static void Call(Behaviour b, string name, object arg = null)
        {
            MethodInfo m = FindMethod(b.GetType(), name, arg != null ? 1 : 0);
            if (m != null)
                Invoke(b, m, arg != null ? new[] { arg } : null);
        }

        /// <summary>Unity logs a script's exception and goes on with the next call; so does this.</summary>
        static void Invoke(Component target, MethodInfo m, object[] args)
        {
            try
            {
                if (m.Invoke(target, args) is IEnumerator routine && target is MonoBehaviour mb)
                    StartRoutine(mb, routine, null);
            }
            catch (TargetInvocationException e)
            {
                ReportException(e.InnerException);
            }
        }

        static void ReportException(Exception e)
        {
            string where = (e.StackTrace ?? "").Split('\n').FirstOrDefault()?.Trim();
            Report("error", e.GetType().Name + ": " + e.Message + " " + where);
        }

        /// <summary>SendMessage's delivery: every MonoBehaviour on an active go, any visibility, inherited methods too.</summary>
        internal static bool Dispatch(GameObject go, string method, object arg, bool hasArg)
        {
            if (go == null || !go.activeInHierarchy)
                return false;
            bool any = false;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.destroyed)
                    continue;
                MethodInfo m = null;
                if (hasArg)
                {
                    // a one-parameter method that takes the value, else a method without parameters
                    m = FindMethod(c.GetType(), method, 1);
                    Type p = m?.GetParameters()[0].ParameterType;
                    if (m != null && !(arg == null ? !p.IsValueType : p.IsInstanceOfType(arg)))
                        m = null;
                }
                m ??= FindMethod(c.GetType(), method, 0);
                // SendMessage(name, 0) binds to the SendMessageOptions overload: a lone optional parameter gets its default
                if (m == null && !hasArg && (m = FindMethod(c.GetType(), method, 1)) != null && !m.GetParameters()[0].IsOptional)
                    m = null;
                if (m == null)
                    continue;
                any = true;
                Invoke(c, m, m.GetParameters().Length == 1 ? new[] { hasArg ? arg : m.GetParameters()[0].DefaultValue } : null);
            }
            return any;
        }

        internal static void ScheduleDestroy(Object obj)
        {
            if (obj != null)
                doomed.Add(obj);
        }

        /// <summary>OnDisable then OnDestroy (for what had woken) for the whole subtree; coroutines and invokes end.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj == null || obj is Transform)
                return;
            if (obj is GameObject go)
            {
                var tree = new List<GameObject>();
                Collect(go, tree);
                foreach (GameObject g in tree)
                    foreach (Behaviour b in g.components.OfType<Behaviour>().ToArray())
                        Disable(b);
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components.ToArray())
                        Kill(c);
                    g.destroyed = true;
                    objects.Remove(g);
                }
                go.transform._parent?.children.Remove(go.transform);
                go.transform._parent = null;
            }
            else if (obj is Component comp)
            {
                if (comp is Behaviour b)
                    Disable(b);
                Kill(comp);
                comp.gameObject.components.Remove(comp);
            }
            else
                obj.destroyed = true;
        }

        static void Collect(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.transform.children.ToArray())
                Collect(child.gameObject, tree);
        }

        static void Disable(Behaviour b)
        {
            if (b.enabledCalled)
            {
                b.enabledCalled = false;
                Call(b, "OnDisable");
            }
        }

        static void Kill(Component c)
        {
            if (c.destroyed)
                return;
            if (c is Behaviour b && b.awoken)
                Call(b, "OnDestroy");
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                StopRoutines(r => r.owner == mb);
                invokes.RemoveAll(i => i.owner == mb);
            }
        }

        // ---------------------------------------------------------------- Instantiate

        /// <summary>
        /// A deep copy of the hierarchy: new objects and components, the instance fields copied (private and inherited
        /// ones too, see Remap); references, arrays and List&lt;&gt; elements that point inside the copied hierarchy point
        /// to the copies.
        /// The copy is a root in the active scene named "(Clone)", woken up at once if active.
        /// </summary>
        internal static Object Clone(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyTree(source, null, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component c && !(c is Transform))
                    CopyFields(c, pair.Value, map);
            root.name = source.name + "(Clone)";
            Register(root);
            foreach (var pair in map)
            {
                if (pair.Value is GameObject g && g != root)
                    objects.Add(g);
                else if (pair.Value is Component c)
                    Register(c);
            }
            if (root.activeSelf)
                Refresh(root);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name, false) { self = source.self };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            if (parent != null)
            {
                copy.transform._parent = parent;
                parent.children.Add(copy.transform);
            }
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed)
                    continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = copy;
                if (c is Behaviour b)
                    ((Behaviour)n).on = b.on;
                copy.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in source.transform.children)
                CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static readonly object Keep = new object();

        static void CopyFields(object source, object copy, Dictionary<object, object> map)
        {
            // the engine's own bookkeeping (gameObject, enabled, lifecycle flags) is set by CopyTree, not copied
            for (Type t = source.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Any))
                {
                    object value = Remap(f.GetValue(source), map);
                    if (value != Keep)
                        f.SetValue(copy, value);
                }
            }
        }

        /// <summary>
        /// What the copy's field gets: values and strings as they are, objects remapped, arrays and List&lt;&gt; as new
        /// ones. Other objects (dictionaries, delegates, players...) are runtime state Unity does not copy: the copy
        /// keeps the one its own constructor made, so no two copies share one.
        /// </summary>
        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType)
                return value;
            if (value is Object o)
                return map.TryGetValue(o, out object copy) ? copy : value;
            if (value is Array a && a.Rank == 1)
            {
                var b = (Array)a.Clone();
                if (!a.GetType().GetElementType().IsValueType)
                    for (int i = 0; i < b.Length; i++)
                        b.SetValue(Remap(a.GetValue(i), map) is var v && v == Keep ? a.GetValue(i) : v, i);
                return b;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    l.Add(Remap(item, map) is var v && v == Keep ? item : v);
                return l;
            }
            return Keep;
        }

        // ---------------------------------------------------------------- coroutines and Invoke

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Report("error", "Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine, method = method };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        /// <summary>Runs the coroutine to its next yield and records what it waits for.</summary>
        static void Advance(Coroutine c)
        {
            bool more;
            c.running = true;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { ReportException(e); more = false; }
            c.running = false;
            if (c.stopAsked || !more)
            {
                End(c, c.stopAsked);
                return;
            }
            object y = c.routine.Current;
            c.frame = Time.frameCount;
            c.wait = y;
            if (y is WaitForSeconds w)
                c.until = gameTime + w.seconds;
            else if (y is IEnumerator nested)
                c.wait = c.child = StartRoutine(c.owner, nested, null); // a nested enumerator runs as a child coroutine
        }

        static bool Ready(Coroutine c)
        {
            if (Time.frameCount <= c.frame)
                return false; // never twice in the frame it yielded
            switch (c.wait)
            {
                case WaitForSeconds _: return gameTime >= c.until - 1e-6;
                case Coroutine k: return k.done;
                case AsyncOperation op: return op.isDone;
                case CustomYieldInstruction y: return !y.keepWaiting;
                default: return true;
            }
        }

        /// <summary>Ends a coroutine; a stopped one is Disposed so its finally blocks run. A finished one wakes those waiting on it.</summary>
        static void End(Coroutine c, bool stopped)
        {
            c.done = true;
            coroutines.Remove(c);
            if (stopped)
            {
                try { (c.routine as IDisposable)?.Dispose(); }
                catch (Exception e) { ReportException(e); }
                if (c.child != null)
                    Stop(c.child);
                return;
            }
            foreach (Coroutine parent in coroutines.ToArray())
                if (parent.wait == c && !parent.done && !parent.running)
                    Advance(parent);
        }

        static void Stop(Coroutine c)
        {
            if (c.done)
                return;
            if (c.running)
                c.stopAsked = true; // stopped from inside itself: it ends at its next yield
            else
                End(c, true);
        }

        internal static void StopRoutines(Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in coroutines.Where(which).ToArray())
                Stop(c);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay) { invokes.Add((owner, method, gameTime + delay)); }

        // ---------------------------------------------------------------- scenes

        /// <summary>Scene loads and unloads happen at the start of the next frame, as in Unity.</summary>
        internal static AsyncOperation QueueSceneOp(Action work)
        {
            var op = new AsyncOperation();
            sceneOps.Add((op, Time.frameCount, work));
            return op;
        }

        static void RunSceneOps()
        {
            foreach (var s in sceneOps.ToArray())
            {
                if (s.frame >= Time.frameCount)
                    continue;
                sceneOps.Remove(s);
                s.work();
                s.op.isDone = true;
            }
        }

        internal static void LoadNow(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
                foreach (SceneData s in scenes.ToArray())
                    UnloadNow(s);
            var scene = new SceneData(name) { loaded = true };
            scenes.Add(scene);
            if (mode == LoadSceneMode.Single || activeScene == null)
                activeScene = scene;
            try
            {
                GameObject root = SceneBuilder?.Invoke(name);
                if (root != null && root.transform.parent == null && root.sceneData != Persistent)
                    root.sceneData = scene;
            }
            catch (Exception e) { ReportException(e); }
        }

        internal static void UnloadNow(SceneData scene)
        {
            if (!scene.loaded)
                return;
            foreach (GameObject root in scene.Roots())
                DestroyNow(root);
            scene.loaded = false;
            scenes.Remove(scene);
            if (activeScene == scene)
                activeScene = scenes.FirstOrDefault();
        }

        internal static IEnumerable<GameObject> RootsOf(SceneData scene)
        {
            return Objects().Where(o => o.transform.parent == null && o.sceneData == scene);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
        static float scale = 1f;
        public static float timeScale { get { return scale; } set { scale = Math.Max(0f, value); } }
    }

    public enum KeyCode { None = 0, Escape = 27 }

    /// <summary>No touch screen or keyboard: only the device back key (Escape), pressed by the host.</summary>
    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Escape && EngineHost.backFrame == Time.frameCount; }
        public static Vector3 mousePosition { get { return Vector3.zero; } }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string method;        // set when started by name
        internal object wait;          // what the last yield returned
        internal int frame;            // the frame of the last yield
        internal double until;         // WaitForSeconds' end in game time
        internal Coroutine child;      // a nested enumerator it runs
        internal bool done, running, stopAsked;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        /// <summary>Game (scaled) time.</summary>
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame { }

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    internal sealed class SceneData
    {
        internal readonly string name;
        internal bool loaded;
        internal SceneData(string name) { this.name = name; }
        internal List<GameObject> Roots() { return EngineHost.RootsOf(this).ToList(); }
    }

    public struct Scene
    {
        internal SceneData data;
        public string name { get { return data?.name; } }
        public bool isLoaded { get { return data != null && data.loaded; } }
        public GameObject[] GetRootGameObjects() { return data == null ? new GameObject[0] : data.Roots().ToArray(); }
    }

    public static class SceneManager
    {
        /// <summary>Loads in the next frame: Single unloads every other scene first; the host builds the scene's root.</summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadSceneAsync(sceneName, mode); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            return EngineHost.QueueSceneOp(() => EngineHost.LoadNow(sceneName, mode));
        }

        /// <summary>Destroys the scene's root objects in the next frame.</summary>
        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            SceneData data = GetSceneByName(sceneName).data;
            return data == null ? null : EngineHost.QueueSceneOp(() => EngineHost.UnloadNow(data));
        }

        public static int sceneCount { get { return EngineHost.scenes.Count; } }
        public static Scene GetSceneAt(int index) { return new Scene { data = EngineHost.scenes[index] }; }
        public static Scene GetSceneByName(string name) { return new Scene { data = EngineHost.scenes.LastOrDefault(s => s.name == name) }; }
        public static Scene GetActiveScene() { return new Scene { data = EngineHost.activeScene }; }
    }
}
