// Stand-in for Unity: the player loop. Its public members are the host API that the example and the tests drive.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;

namespace UnityEngine
{
    public static class Host
    {
        internal class Routine
        {
            public Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public object wait;
            public int frame;
            public float until;
            public Coroutine handle = new Coroutine();
        }
        internal class Pending
        {
            public MonoBehaviour target;
            public string method;
            public float due;
        }

        internal static List<GameObject> scene = new List<GameObject>();
        internal static List<Pending> invokes = new List<Pending>();
        internal static bool loadingAsset, inFrame;
        static ConcurrentQueue<Action> posts = new ConcurrentQueue<Action>();
        static List<Object> toDestroy = new List<Object>();
        static string sceneToLoad;
        static bool quitRequested;
        internal static int pendingRequests;

        /// <summary>Frames run so far.</summary>
        public static int frameCount { get; private set; }
        /// <summary>Set once Application.Quit has taken effect; the run methods stop then.</summary>
        public static bool Quitted { get; private set; }
        /// <summary>Every address given to Application.OpenURL, in order.</summary>
        public static List<string> OpenedUrls = new List<string>();
        /// <summary>Every scene given to SceneManager.LoadScene, once loaded.</summary>
        public static List<string> LoadedScenes = new List<string>();

        static Host()
        {
            // __Internal is the native code linked into the iOS player; here it is libInternal.so beside the program.
            try
            {
                NativeLibrary.SetDllImportResolver(Assembly.Load("Assembly-CSharp"), (name, asm, path) =>
                    name == "__Internal" ? Native() : IntPtr.Zero);
            }
            catch (FileNotFoundException) { }
        }

        delegate void SendMessageFn(IntPtr obj, IntPtr method, IntPtr message);
        delegate void SetSendMessageFn(SendMessageFn callback);
        static SendMessageFn unitySendMessage = (o, m, msg) =>
            QueueSendMessage(Marshal.PtrToStringUTF8(o), Marshal.PtrToStringUTF8(m), Marshal.PtrToStringUTF8(msg));
        static IntPtr native;
        static IntPtr Native()
        {
            if (native != IntPtr.Zero) return native;
            native = NativeLibrary.Load(Path.Combine(AppContext.BaseDirectory, "libInternal.so"));
            Marshal.GetDelegateForFunctionPointer<SetSendMessageFn>(NativeLibrary.GetExport(native, "SetUnitySendMessage"))(unitySendMessage);
            return native;
        }

        internal static void Init() { }

        /// <summary>Runs the action at the start of the next frame.</summary>
        internal static void Post(Action action) { posts.Enqueue(action); }

        /// <summary>UnitySendMessage: the named object gets the message on the next frame.</summary>
        internal static void QueueSendMessage(string objectName, string methodName, string message)
        {
            Post(() =>
            {
                GameObject go = GameObject.Find(objectName);
                if (go != null) go.SendMessage(methodName, message);
                else Debug.Log("SendMessage: no object named " + objectName);
            });
        }

        /// <summary>Runs one frame of dt seconds.</summary>
        public static void Frame(float dt = 1f / 30f)
        {
            if (Quitted) return;
            inFrame = true;
            frameCount++;
            // Scaled and unscaled time advance by the same dt, because no time scale applies here.
            // In Unity, Time.timeScale scales deltaTime and time.
            Time.deltaTime = Time.unscaledDeltaTime = dt;
            Time.time += dt;
            Time.realtimeSinceStartup += dt;
            int n = posts.Count;
            for (int i = 0; i < n && posts.TryDequeue(out Action a); i++) Guard(a);

            var live = Behaviours().ToList();
            foreach (var b in live)
            {
                if (!b.started && Runs(b))
                {
                    b.started = true;
                    object r = Message(b, "Start");
                    if (r is IEnumerator e) StartCoroutine(b, e);
                }
            }
            foreach (var b in live) if (b.started && Runs(b)) Message(b, "Update");

            foreach (var p in invokes.Where(p => p.due <= Time.time).ToList())
            {
                invokes.Remove(p);
                if (!p.target.destroyed) Call(p.target, FindMethod(p.target.GetType(), p.method), null);
            }
            foreach (var b in Behaviours().ToList())
            {
                foreach (var r in b.routines.ToList()) if (Ready(r)) Step(b, r);
            }
            inFrame = false;
            EndOfFrame();
        }

        static void EndOfFrame()
        {
            foreach (var o in toDestroy.ToList()) DestroyNow(o);
            toDestroy.Clear();
            if (sceneToLoad != null)
            {
                foreach (var go in scene.Where(g => g.transform.parent == null && !g.keep).ToList()) DestroyNow(go);
                LoadedScenes.Add(sceneToLoad);
                Debug.Log("Scene loaded: " + sceneToLoad);
                sceneToLoad = null;
            }
            if (quitRequested)
            {
                Broadcast("OnApplicationQuit");
                PlayerPrefs.Save();
                Quitted = true;
                Debug.Log("Application quit");
            }
        }

        /// <summary>Runs frames of dt seconds until cond holds, the time-out passes or the application quits; tells whether cond held.</summary>
        public static bool RunUntil(Func<bool> cond, float timeout = 10f, float dt = 1f / 30f)
        {
            for (float t = 0; t < timeout && !Quitted; t += dt)
            {
                if (cond()) return true;
                Frame(dt);
                // A request in flight takes real time; let it.
                if (pendingRequests > 0) Thread.Sleep(Math.Min(50, (int)(dt * 1000)));
            }
            return cond();
        }

        /// <summary>Runs frames for the given seconds.</summary>
        public static void Run(float seconds, float dt = 1f / 30f) { RunUntil(() => false, seconds, dt); }

        /// <summary>Waits for the web requests still in flight, as the player does before it exits.</summary>
        public static void WaitForRequests(int milliseconds = 5000)
        {
            for (int i = 0; i < milliseconds / 10 && pendingRequests > 0; i++) Thread.Sleep(10);
        }

        /// <summary>Sends OnApplicationPause to every behaviour.</summary>
        public static void ApplicationPause(bool paused) { Broadcast("OnApplicationPause", paused); }
        /// <summary>Sends OnApplicationFocus to every behaviour.</summary>
        public static void ApplicationFocus(bool focus) { Broadcast("OnApplicationFocus", focus); }

        /// <summary>Sets an Input axis value.</summary>
        public static void SetAxis(string name, float value) { Input.axes[name] = value; }
        /// <summary>Sets whether an Input button is held.</summary>
        public static void SetButton(string name, bool down) { Input.buttons[name] = down; }

        /// <summary>Empties the world for a new test: every object, invoke, queued call and record goes.</summary>
        public static void Reset()
        {
            foreach (var go in scene.Where(g => g.transform.parent == null).ToList()) DestroyNow(go);
            scene.Clear();
            invokes.Clear();
            toDestroy.Clear();
            posts.Clear();
            sceneToLoad = null;
            quitRequested = Quitted = false;
            OpenedUrls.Clear();
            LoadedScenes.Clear();
            Input.axes.Clear();
            Input.buttons.Clear();
        }

        internal static void RequestQuit() { quitRequested = true; }
        internal static void RequestScene(string name) { sceneToLoad = name; }

        static bool Runs(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }
        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return scene.ToList().SelectMany(g => g.components.ToList()).OfType<MonoBehaviour>().Where(b => !b.destroyed);
        }

        static void Broadcast(string method, params object[] args)
        {
            foreach (var b in Behaviours().ToList()) if (b.gameObject.activeInHierarchy) Message(b, method, args);
        }

        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                if (found != null) break;
            }
            return methods[(type, name)] = found;
        }

        internal static object Message(MonoBehaviour b, string name, params object[] args)
        {
            MethodInfo m = FindMethod(b.GetType(), name);
            if (m == null) return null;
            return Call(b, m, m.GetParameters().Length == 0 ? null : args);
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.Log(e.InnerException.GetType().Name + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace); }
            return null;
        }

        static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.Log(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }
        }

        internal static void Awaken(Component c)
        {
            var b = c as MonoBehaviour;
            if (b == null || b.awoken) return;
            b.awoken = true;
            Message(b, "Awake");
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Message(b, "OnEnable");
        }

        internal static void ActivationChanged(GameObject go, bool active)
        {
            foreach (var g in Hierarchy(go))
            {
                foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (b.destroyed) continue;
                    if (active)
                    {
                        if (!b.awoken) Awaken(b);
                        else if (b.enabled) Message(b, "OnEnable");
                    }
                    else
                    {
                        b.routines.Clear();
                        if (b.awoken && b.enabled) Message(b, "OnDisable");
                    }
                }
            }
        }

        static IEnumerable<GameObject> Hierarchy(GameObject go)
        {
            yield return go;
            // The object itself changes; below it, an inactive child keeps its part of the tree out.
            foreach (var c in go.transform.children.ToList())
                if (c.gameObject.activeSelf)
                    foreach (var g in Hierarchy(c.gameObject)) yield return g;
        }

        internal static void Destroy(Object obj)
        {
            if (ReferenceEquals(obj, null)) return;
            // Outside a frame, as when test code calls it, the object is destroyed at once. Unity
            // always delays destruction until after the current Update loop.
            if (inFrame) toDestroy.Add(obj);
            else DestroyNow(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                bool active = go.activeInHierarchy;
                foreach (var c in go.components.ToList()) DestroyComponent(c, active);
                go.destroyed = true;
                go.transform.SetParent(null);
                scene.Remove(go);
            }
            else if (obj is Component c && !(obj is Transform))
            {
                DestroyComponent(c, c.gameObject.activeInHierarchy);
                c.gameObject.components.Remove(c);
            }
        }

        static void DestroyComponent(Component c, bool active)
        {
            if (c is MonoBehaviour b && b.awoken)
            {
                if (active && b.enabled) Message(b, "OnDisable");
                Message(b, "OnDestroy");
                b.routines.Clear();
            }
            c.destroyed = true;
            invokes.RemoveAll(i => i.target == c);
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float delay)
        {
            invokes.Add(new Pending { target = target, method = method, due = Time.time + delay });
        }

        internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator e)
        {
            var r = new Routine();
            r.stack.Push(e);
            b.routines.Add(r);
            Step(b, r);
            return r.handle;
        }

        static bool Ready(Routine r)
        {
            switch (r.wait)
            {
                case null: return frameCount > r.frame;
                case WaitForSeconds _: return Time.time >= r.until;
                case AsyncOperation op: return op.isDone;
                case CustomYieldInstruction y: return !y.keepWaiting;
                case Coroutine c: return c.done;
                default: return frameCount > r.frame;
            }
        }

        static void Step(MonoBehaviour b, Routine r)
        {
            while (r.stack.Count > 0)
            {
                bool more;
                try { more = r.stack.Peek().MoveNext(); }
                catch (Exception e)
                {
                    Debug.Log(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
                    more = false;
                    r.stack.Clear();
                }
                if (!more)
                {
                    if (r.stack.Count > 0) r.stack.Pop();
                    continue;
                }
                object y = r.stack.Peek().Current;
                if (y is IEnumerator nested)
                {
                    r.stack.Push(nested);
                    continue;
                }
                r.wait = y;
                r.frame = frameCount;
                if (y is WaitForSeconds w) r.until = Time.time + w.seconds;
                return;
            }
            r.handle.done = true;
            b.routines.Remove(r);
        }

        internal static GameObject Clone(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(original, parent, map);
            copy.name = original.name + "(Clone)";
            foreach (var pair in map)
            {
                if (!(pair.Key is Component) || pair.Key is Transform) continue;
                for (Type t = pair.Key.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (Serialized(f)) f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
                }
                if (pair.Value is Behaviour nb) nb.enabled = ((Behaviour)pair.Key).enabled;
            }
            if (copy.activeInHierarchy) ActivationChanged(copy, true);
            return copy;
        }

        /// <summary>What Unity copies: public or [SerializeField] fields, but no delegates or listeners added at run time.</summary>
        static bool Serialized(FieldInfo f)
        {
            return (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute))
                && !typeof(Delegate).IsAssignableFrom(f.FieldType) && !typeof(Events.UnityEvent).IsAssignableFrom(f.FieldType);
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out Object mapped)) return mapped;
            // Only a direct reference or an array is redirected into the copy. A List of
            // references, or a reference inside a nested serializable object, keeps pointing at
            // the original tree, whereas Unity redirects those too.
            if (value is Object[] arr && arr.Any(x => x != null && map.ContainsKey(x)))
            {
                var a = (Object[])arr.Clone();
                for (int i = 0; i < a.Length; i++) if (a[i] != null && map.ContainsKey(a[i])) a[i] = map[a[i]];
                return a;
            }
            return value;
        }

        static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(original.name, true);
            go.activeSelfValue = original.activeSelfValue;
            map[original] = go;
            Transform t = original.transform;
            if (t is RectTransform rt)
            {
                go.AddComponent<RectTransform>();
                ((RectTransform)go.transform).anchoredPosition = rt.anchoredPosition;
                ((RectTransform)go.transform).sizeDelta = rt.sizeDelta;
            }
            go.transform.localPosition = t.localPosition;
            go.transform.localScale = t.localScale;
            go.transform.localRotation = t.localRotation;
            go.transform.parentValue = parent;
            if (parent != null) parent.children.Add(go.transform);
            map[t] = go.transform;
            foreach (var c in original.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType());
                go.Attach(nc);
                map[c] = nc;
            }
            foreach (var child in t.children) CloneTree(child.gameObject, go.transform, map);
            return go;
        }
    }

    public sealed class Coroutine
    {
        internal bool done;
    }
}
