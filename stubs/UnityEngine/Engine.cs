// The engine's part of the stand-in for Unity: the registry of live objects, the lifecycle
// calls, the frame loop, coroutines, Destroy at the end of the frame and scene loading by build
// index. The start program and the tests drive it: SetScenes, LoadScene, RunFrame, Wait, Hold,
// SendMouse; scene builders make prefabs with NewPrefab and register resources with
// RegisterResource.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Seconds of game time one frame lasts (before Time.timeScale).</summary>
        public const float FrameStep = 0.05f;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static readonly List<GameObject> deferred = new List<GameObject>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        static int deferDepth;
        static Action[] scenes = new Action[0];
        static int pendingScene = -1;
        static AsyncOperation pendingOperation;
        static GameObject hovered;

        public static int activeScene { get; private set; } = -1;
        public static bool quitRequested { get; internal set; }

        /// <summary>Hands the engine the scene builders, in build order.</summary>
        public static void SetScenes(params Action[] builders) { scenes = builders; }

        /// <summary>Forgets every object, resource, input and time: a fresh start for a test.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) if (!go.destroyed && go.transform.parent == null) DestroyNow(go);
            objects.Clear(); behaviours.Clear(); destroyQueue.Clear(); resources.Clear(); deferred.Clear();
            deferDepth = 0; pendingScene = -1; pendingOperation = null; activeScene = -1; quitRequested = false; hovered = null;
            Time.ResetClock(); Input.Clear(); Random.InitState(Environment.TickCount);
            Application.ResetLog();
        }

        public static GameObject NewPrefab(string name)
        {
            GameObject go = new GameObject(name);
            go.isAsset = true;
            return go;
        }
        public static void RegisterResource(string path, Object asset) { resources[path] = asset; }
        internal static Object GetResource(string path) { Object o; return resources.TryGetValue(path, out o) ? o : null; }

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && !go.IsAsset) yield return go;
        }
        internal static IEnumerable<Object> FindObjects(Type type)
        {
            foreach (GameObject go in SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) { yield return go; continue; }
                foreach (Component c in go.components.ToArray())
                    if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        // ---- lifecycle ----

        internal static void BeginDefer() { deferDepth++; }
        internal static void EndDefer()
        {
            if (--deferDepth > 0) return;
            GameObject[] list = deferred.ToArray();
            deferred.Clear();
            foreach (GameObject go in list) if (!go.destroyed) Activate(go);
        }

        internal static void Activate(GameObject go)
        {
            if (deferDepth > 0) { deferred.Add(go); return; }
            if (go.destroyed || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b == null || b.destroyed) continue;
                if (!b.awoken)
                {
                    b.awoken = true;
                    behaviours.Add(b);
                    Call(b, "Awake");
                }
                if (b.enabled && !b.enableCalled && !b.destroyed && go.activeInHierarchy)
                {
                    b.enableCalled = true;
                    Call(b, "OnEnable");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (go.activeInHierarchy) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b == null) continue;
                if (b is MonoBehaviour mb) StopCoroutines(mb);
                DisableBehaviour(b);
            }
            foreach (Transform child in go.transform.children.ToArray()) Deactivate(child.gameObject);
        }

        internal static void DisableBehaviour(Behaviour b)
        {
            if (!b.enableCalled) return;
            b.enableCalled = false;
            Call(b, "OnDisable");
        }

        static void StopCoroutines(MonoBehaviour mb) { foreach (Coroutine c in mb.coroutines) c.stopped = true; }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyComponent(c);
                go.destroyed = true;
                Transform p = go.transform.parentValue;
                if (p != null) p.children.Remove(go.transform);
                return;
            }
            Component comp = obj as Component;
            if (comp != null)
            {
                if (comp is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
                DestroyComponent(comp);
                comp.gameObject.components.Remove(comp);
                return;
            }
            obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            Behaviour b = c as Behaviour;
            if (b != null)
            {
                if (b is MonoBehaviour mb) StopCoroutines(mb);
                DisableBehaviour(b);
                if (b.awoken) Call(b, "OnDestroy");
            }
            c.destroyed = true;
        }

        // ---- reflection calls ----

        static MethodInfo FindMethod(Type type, string name)
        {
            Dictionary<string, MethodInfo> byName;
            if (!methodCache.TryGetValue(type, out byName)) methodCache[type] = byName = new Dictionary<string, MethodInfo>();
            MethodInfo found;
            if (byName.TryGetValue(name, out found)) return found;
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) { found = m; break; }
                if (found != null) break;
            }
            byName[name] = found;
            return found;
        }

        /// <summary>Calls a method by name with no argument or one; returns whether it was there.</summary>
        internal static bool CallMessage(Object target, string name, object arg)
        {
            MethodInfo m = FindMethod(target.GetType(), name);
            if (m == null) return false;
            object r = Invoke(target, m, arg);
            if (r is IEnumerator e && target is MonoBehaviour mb) StartCoroutine(mb, e, name);
            return true;
        }

        internal static object CallMethod(Object target, string name, object arg, bool logMissing)
        {
            MethodInfo m = FindMethod(target.GetType(), name);
            if (m == null)
            {
                if (logMissing) Debug.LogError("Coroutine '" + name + "' couldn't be started!");
                return null;
            }
            return Invoke(target, m, arg);
        }

        static void Call(Object target, string name)
        {
            MethodInfo m = FindMethod(target.GetType(), name);
            if (m == null || m.GetParameters().Length != 0) return;
            object r = Invoke(target, m, null);
            if (r is IEnumerator e && target is MonoBehaviour mb) StartCoroutine(mb, e, name);
        }

        static object Invoke(Object target, MethodInfo m, object arg)
        {
            try
            {
                ParameterInfo[] ps = m.GetParameters();
                return m.Invoke(target, ps.Length == 0 ? null : new object[] { arg ?? DefaultOf(ps[0].ParameterType) });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }
        static object DefaultOf(Type t) { return t.IsValueType ? Activator.CreateInstance(t) : null; }

        /// <summary>
        /// Presses an input button, axis, key (a KeyCode name) or mouse button (Mouse0..2) and holds
        /// it down for the given game seconds (at least one frame), running the frames.
        /// </summary>
        public static void Hold(string name, float seconds)
        {
            int frames = Frames(seconds);
            for (int i = 0; i < frames && !quitRequested; i++) { Input.Queue(name, i > 0); RunFrame(); }
        }

        /// <summary>
        /// The mouse over an object (on its screen point, else the screen's centre) sends it
        /// OnMouseDown, OnMouseEnter or OnMouseExit. From OnMouseEnter to OnMouseExit the object is
        /// under the mouse and gets OnMouseOver every frame.
        /// </summary>
        public static void SendMouse(GameObject go, string message)
        {
            // The message is delivered directly, with no raycast and no Collider needed, and only
            // to this object's own MonoBehaviours. Unity sends mouse events only to an object with
            // a Collider under the cursor.
            if (go == null || !go.activeInHierarchy) return;
            if (message == "OnMouseEnter") hovered = go;
            else if (message == "OnMouseExit" && hovered == go) hovered = null;
            Camera cam = Camera.main;
            Vector3 p = cam != null ? cam.WorldToScreenPoint(go.transform.position) : Vector3.zero;
            Input.mousePosition = OnScreen(p) ? new Vector3(p.x, p.y, 0f) : Input.centre;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.isActiveAndEnabled) CallMessage(mb, message, null);
        }

        /// <summary>Whether a point of Camera.WorldToScreenPoint is in front of the camera and on the screen.</summary>
        public static bool OnScreen(Vector3 p) { return p.z > 0f && p.x >= 0f && p.x <= Screen.width && p.y >= 0f && p.y <= Screen.height; }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine, methodName);
            owner.coroutines.Add(co);
            if (!owner.awoken) { owner.awoken = true; behaviours.Add(owner); }
            Step(co);
            return co;
        }

        static readonly Dictionary<Coroutine, double> resumeAt = new Dictionary<Coroutine, double>();
        static readonly Dictionary<Coroutine, int> steppedFrame = new Dictionary<Coroutine, int>();

        static void Step(Coroutine co)
        {
            steppedFrame[co] = Time.frameCount;
            co.waitingOn = null;
            while (true)
            {
                if (co.stopped || co.owner.destroyed) { co.finished = true; return; }
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.finished = true; return; }
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { co.finished = true; return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waitingOn = y;
                if (y is WaitForSeconds w) resumeAt[co] = Time.timeExact + w.seconds;
                return;
            }
        }

        /// <summary>
        /// WaitForFixedUpdate and any other unrecognised yield value fall through to the final
        /// true, so they resume like yield null on the next frame after Update. Unity instead
        /// resumes WaitForFixedUpdate after FixedUpdate, which this engine never runs.
        /// </summary>
        static bool Ready(Coroutine co, bool endOfFrame)
        {
            object w = co.waitingOn;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            int frame;
            if (steppedFrame.TryGetValue(co, out frame) && frame == Time.frameCount) return false;
            if (w is WaitForSeconds) return Time.timeExact + 1e-6 >= resumeAt[co];
            if (w is Coroutine other) return other.Done;
            if (w is AsyncOperation op) return op.isDone;
            return true;
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (Behaviour b in behaviours.ToArray())
            {
                MonoBehaviour mb = b as MonoBehaviour;
                if (mb == null || mb.coroutines.Count == 0) continue;
                foreach (Coroutine co in mb.coroutines.ToArray())
                {
                    if (co.Done) continue;
                    if (co.stopped || mb.destroyed) { co.finished = true; continue; }
                    if (Ready(co, endOfFrame)) Step(co);
                }
                mb.coroutines.RemoveAll(c => { if (!c.Done) return false; resumeAt.Remove(c); steppedFrame.Remove(c); return true; });
            }
        }

        // ---- the frame ----

        public static void RunFrame()
        {
            // Frame order here is Start, OnMouseOver, Update, coroutines, due Invoke calls,
            // LateUpdate, end-of-frame coroutines, then due Destroy calls and a requested scene
            // load. FixedUpdate and OnGUI are never called in this loop, unlike Unity.
            Time.Advance();
            Input.BeginFrame();
            foreach (Behaviour b in behaviours.ToArray())
                if (!b.started && b.isActiveAndEnabled) { b.started = true; Call(b, "Start"); }
            if (hovered != null && !hovered.destroyed && hovered.activeInHierarchy)
                foreach (Component c in hovered.components.ToArray())
                    if (c is MonoBehaviour mb && mb.isActiveAndEnabled) CallMessage(mb, "OnMouseOver", null);
            foreach (Behaviour b in behaviours.ToArray())
                if (b.started && b.isActiveAndEnabled) Call(b, "Update");
            StepCoroutines(false);
            foreach (Behaviour b in behaviours.ToArray())
            {
                MonoBehaviour mb = b as MonoBehaviour;
                if (mb == null || mb.invokes.Count == 0) continue;
                foreach (var inv in mb.invokes.ToArray())
                {
                    if (inv.Value > Time.time + 1e-6f) continue;
                    mb.invokes.Remove(inv);
                    if (!mb.destroyed && mb.gameObject.activeInHierarchy) CallMethod(mb, inv.Key, null, false);
                }
            }
            foreach (Behaviour b in behaviours.ToArray())
                if (b.started && b.isActiveAndEnabled) Call(b, "LateUpdate");
            StepCoroutines(true);
            foreach (var entry in destroyQueue.ToArray())
            {
                if (entry.Value > Time.time + 1e-6f) continue;
                destroyQueue.Remove(entry);
                if (!entry.Key.destroyed) DestroyNow(entry.Key);
            }
            behaviours.RemoveAll(b => b.destroyed);
            objects.RemoveAll(g => g.destroyed);
            if (pendingScene >= 0)
            {
                int index = pendingScene;
                pendingScene = -1;
                LoadScene(index);
                if (pendingOperation != null) { pendingOperation.done = true; pendingOperation = null; }
            }
            Input.EndFrame();
        }

        /// <summary>Runs frames for the given number of game seconds (at least one frame).</summary>
        public static void Wait(float seconds)
        {
            int frames = Frames(seconds);
            for (int i = 0; i < frames && !quitRequested; i++) RunFrame();
        }
        static int Frames(float seconds) { return Math.Max(1, (int)Math.Ceiling(seconds / FrameStep - 1e-6)); }

        internal static AsyncOperation RequestScene(int index)
        {
            pendingScene = index;
            pendingOperation = new AsyncOperation();
            return pendingOperation;
        }

        /// <summary>Loads the scene at once: destroys what is not kept, builds the scene, calls OnLevelWasLoaded.</summary>
        public static void LoadScene(int index)
        {
            if (index < 0 || index >= scenes.Length)
            {
                Debug.LogError("Scene with build index " + index + " couldn't be loaded because it is not in the build settings");
                return;
            }
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.dontDestroyOnLoad && !go.isAsset) DestroyNow(go);
            destroyQueue.RemoveAll(e => e.Key.destroyed);
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            activeScene = index;
            BeginDefer();
            try { scenes[index](); }
            finally { EndDefer(); }
            foreach (Behaviour b in behaviours.ToArray())
                if (b is MonoBehaviour && b.isActiveAndEnabled) CallMessage(b, "OnLevelWasLoaded", index);
        }
    }
}
