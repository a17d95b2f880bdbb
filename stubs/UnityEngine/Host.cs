// Stand-in for the Unity engine's player loop. The host (a test or the start program) calls
// Frame() to advance one frame, moves the pointer, presses keys and fills scenes from
// SceneManager.sceneLoaded. These host-side members are not engine API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>Length of every placeholder audio clip and animation state, in seconds.</summary>
        public const float ClipLength = 1f;
        public static readonly List<string> Log = new List<string>();
        /// <summary>Names of the clips every AudioSource has started, in order.</summary>
        public static readonly List<string> Played = new List<string>();
        public static bool QuitRequested { get; internal set; }
        public static Vector3 Pointer = new Vector3(640, 360, 0);

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invoke> invokes = new List<Invoke>();
        internal static readonly List<AsyncOperation> operations = new List<AsyncOperation>();
        internal static string activeScene = "";
        internal static double time;
        internal static int frame;
        internal static bool buttonDown, buttonUp;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static bool pressPending, releasePending;
        static readonly HashSet<KeyCode> keysPending = new HashSet<KeyCode>();
        static GameObject mouseTarget;
        static HashSet<(Collider2D, Collider2D)> overlaps = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal class Invoke { public MonoBehaviour owner; public string method; public float next, rate; }

        /// <summary>Empties the world and starts again in the named scene.</summary>
        public static void Reset(string sceneName)
        {
            foreach (GameObject go in objects.ToArray()) DestroyNow(go);
            destroyQueue.Clear(); coroutines.Clear(); invokes.Clear(); operations.Clear(); overlaps.Clear();
            Log.Clear(); Played.Clear(); keysPending.Clear(); keysDown.Clear();
            time = 0; frame = 0; Time.deltaTime = 0;
            pressPending = releasePending = buttonDown = buttonUp = QuitRequested = false;
            mouseTarget = null;
            Pointer = new Vector3(640, 360, 0);
            activeScene = sceneName;
            SceneManager.ClearHandlers();
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            AndroidJavaObject.InstalledPackages.Clear();
            AndroidJavaObject.StartedActivities.Clear();
            global::AdManager.Reset();
        }

        /// <summary>Keeps the object out of the scene, as a prefab asset: it runs nothing until copied.</summary>
        public static GameObject MakeAsset(GameObject go)
        {
            go.asset = true;
            return go;
        }

        public static void Press() => pressPending = true;
        public static void Release() => releasePending = true;
        public static void PressKey(KeyCode key) => keysPending.Add(key);
        public static void Focus(bool focus)
        {
            foreach (MonoBehaviour b in Behaviours()) Call(b, "OnApplicationFocus", focus);
        }

        public static void Run(float seconds, float dt = 0.02f)
        {
            double end = time + seconds - dt / 2;
            while (time < end && !QuitRequested) Frame(dt);
        }

        /// <summary>Advances frames until done() holds; false if it did not within maxSeconds.</summary>
        public static bool RunUntil(Func<bool> done, float maxSeconds = 120, float dt = 0.02f)
        {
            double end = time + maxSeconds;
            while (!done())
            {
                if (time >= end || QuitRequested) return false;
                Frame(dt);
            }
            return true;
        }

        public static void Frame(float dt = 0.02f)
        {
            frame++;
            time += dt;
            Time.deltaTime = dt;
            buttonDown = pressPending; buttonUp = releasePending;
            pressPending = releasePending = false;
            keysDown.Clear(); keysDown.UnionWith(keysPending); keysPending.Clear();
            foreach (AsyncOperation op in operations.ToArray()) op.Advance();

            RunStarts();
            // FixedUpdate runs exactly once a frame whatever dt is, where Unity runs it once per
            // fixed time step, which can be zero or several times in a frame.
            Broadcast("FixedUpdate");
            // Trigger enters are sent here with no Rigidbody2D on either side, which Unity
            // requires, and no OnTriggerStay2D or OnTriggerExit2D is ever sent.
            Triggers();
            if (buttonDown)
            {
                mouseTarget = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Pointer), Vector2.zero).collider?.gameObject;
                Send(mouseTarget, "OnMouseDown");
            }
            if (buttonUp && mouseTarget != null)
            {
                Send(mouseTarget, "OnMouseUp");
                mouseTarget = null;
            }
            Broadcast("Update");
            foreach (Invoke inv in invokes.ToArray())
            {
                if (inv.owner == null) { invokes.Remove(inv); continue; }
                if (Time.time >= inv.next && inv.owner.gameObject.activeInHierarchy)
                {
                    inv.next += inv.rate;
                    Call(inv.owner, inv.method);
                }
            }
            RunCoroutines();
            Broadcast("LateUpdate");

            foreach (var entry in destroyQueue.ToArray())
                if (entry.time <= Time.time + 1e-5f)
                {
                    destroyQueue.Remove(entry);
                    DestroyNow(entry.obj);
                }
            foreach (AsyncOperation op in operations.ToArray())
                if (op.scene != null && op.allowSceneActivation && op.progress >= 0.9f)
                {
                    operations.Remove(op);
                    ActivateScene(op);
                }
        }

        static void ActivateScene(AsyncOperation op)
        {
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && !go.kept && !go.asset) DestroyNow(go);
            activeScene = op.scene;
            op.progress = 1;
            op.isDone = true;
            SceneManager.RaiseLoaded(SceneManager.GetActiveScene());
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is MonoBehaviour b) list.Add(b);
            return list;
        }

        static bool Runs(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (MonoBehaviour b in Behaviours())
                    if (!b.started && Runs(b))
                    {
                        b.started = any = true;
                        if (Call(b, "Start") is IEnumerator routine) StartCoroutine(b, routine, null);
                    }
            }
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour b in Behaviours())
                if (b.started && Runs(b)) Call(b, message);
        }

        static void Send(GameObject go, string message, params object[] args)
        {
            if (go == null) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour b && !b.destroyed) Call(b, message, args);
        }

        /// <summary>Calls a message by name, private or not, as the engine does.</summary>
        internal static object Call(MonoBehaviour target, string name, params object[] args)
        {
            MethodInfo m = Method(target.GetType(), name, args.Length);
            if (m == null) return null;
            object result = null;
            try { result = m.Invoke(target, args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            return result;
        }

        static MethodInfo Method(Type type, string name, int argCount)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == argCount) { found = m; break; }
            return methods[(type, name)] = found;
        }

        // ---- Coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in coroutines)
                if (c.owner == (object)owner && match(c)) c.done = true;
        }

        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator e = c.stack.Peek();
                if (!e.MoveNext())
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.done = true;
                    continue;
                }
                if (e.Current is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.waiting = e.Current;
                c.yieldFrame = frame;
                if (e.Current is WaitForSeconds w) c.wake = time + w.seconds;
                return;
            }
        }

        static bool Ready(Coroutine c)
        {
            switch (c.waiting)
            {
                case Coroutine other: return other.done;
                case AsyncOperation op: return op.isDone;
                case WaitForSeconds _: return c.yieldFrame < frame && time >= c.wake - 1e-6;
                default: return c.yieldFrame < frame;
            }
        }

        static void RunCoroutines()
        {
            bool progressed = true;
            while (progressed)
            {
                progressed = false;
                foreach (Coroutine c in coroutines.ToArray())
                {
                    if (c.done) continue;
                    if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
                    if (Ready(c)) { Advance(c); progressed = true; }
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---- Life and death of objects ----

        internal static void Awake(Component c)
        {
            if (c is MonoBehaviour b && !b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
        }

        /// <summary>Runs Awake on every component of the tree that has just become active.</summary>
        internal static void AwakeTree(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray()) Awake(c);
            foreach (Transform child in go.transform.children.ToArray()) AwakeTree(child.gameObject);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components) c.destroyed = true;
                go.transform.parentValue?.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (obj is Transform t) { DestroyNow(t.gameObject); return; }
            else if (obj is Component comp) comp.gameObject.components.Remove(comp);
            obj.destroyed = true;
        }

        /// <summary>
        /// Copies the whole tree with its components. Engine components keep all their settings;
        /// a script keeps the fields the engine serializes (public or [SerializeField]), and
        /// references into the copied tree point at the copy.
        /// </summary>
        internal static T Clone<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, map);
            foreach (var pair in map)
                if (pair.Key is Component src && !(src is Transform)) CopyFields(src, (Component)pair.Value, map);
            copy.name = source.name + "(Clone)";
            if (parent != null)
            {
                copy.transform.SetParent(parent);
                copy.transform.localPosition = source.transform.localPosition;
            }
            else copy.transform.localPosition = source.transform.position;
            AwakeTree(copy);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name) { activeSelfValue = source.activeSelfValue };
            if (source.transform is RectTransform) copy.AddComponent(typeof(RectTransform));
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.localEulerAngles = source.transform.localEulerAngles;
            foreach (Component c in source.components)
                if (!(c is Transform))
                {
                    Component added = (Component)Activator.CreateInstance(c.GetType(), true);
                    copy.Attach(added);
                    map[c] = added;
                }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.parentValue = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        static void CopyFields(Component source, Component target, Dictionary<Object, Object> map)
        {
            Assembly engine = typeof(Host).Assembly;
            for (Type t = source.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    if (t.Assembly != engine && !((f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serialized(f.FieldType))) continue;
                    f.SetValue(target, Remap(f.GetValue(source), map));
                }
        }

        static bool Serialized(Type t) =>
            t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) ||
            (t.IsValueType && t.Namespace == "UnityEngine") || t.IsDefined(typeof(SerializableAttribute), false) ||
            (t.IsArray && Serialized(t.GetElementType())) ||
            (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Serialized(t.GetGenericArguments()[0]));

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o: return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case Array a:
                    Array array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(Remap(a.GetValue(i), map), i);
                    return array;
                case IList list when value.GetType().IsGenericType:
                    IList copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) copy.Add(Remap(item, map));
                    return copy;
                // Any other reference, including an instance of a [Serializable] class, is shared
                // between the original and the copy, where Unity's Instantiate gives the copy its
                // own instance.
                default: return value;
            }
        }

        // ---- 2D physics ----

        internal static IEnumerable<Collider2D> Colliders()
        {
            foreach (GameObject go in objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is Collider2D col && col.enabled) yield return col;
        }

        /// <summary>OnTriggerEnter2D to both sides when two colliders, one a trigger, start to overlap.</summary>
        static void Triggers()
        {
            List<Collider2D> all = new List<Collider2D>(Colliders());
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    if ((a.isTrigger || b.isTrigger) && !SameBody(a.transform, b.transform) && a.Overlaps(b)) now.Add((a, b));
                }
            foreach (var pair in now)
                if (!overlaps.Contains(pair))
                {
                    Send(pair.Item1.gameObject, "OnTriggerEnter2D", pair.Item2);
                    Send(pair.Item2.gameObject, "OnTriggerEnter2D", pair.Item1);
                }
            overlaps = now;
        }

        // Colliders of one object and its children move as one body and do not touch each other.
        static bool SameBody(Transform a, Transform b)
        {
            for (Transform t = a; t != null; t = t.parent) if (t == b) return true;
            for (Transform t = b; t != null; t = t.parent) if (t == a) return true;
            return false;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waiting;
        internal int yieldFrame;
        internal double wake;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>A scene load or a web request: done on the next frame.</summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool allowSceneActivation = true;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        internal string scene;
        internal Action onDone;
        internal int startFrame = Host.frame;

        internal void Advance()
        {
            if (startFrame >= Host.frame) return;
            // A scene load reaches 0.9 one frame after it starts and, with activation allowed,
            // switches at the end of that frame. For example, a load begun in frame 10 gets 0.9 at
            // the top of frame 11 and is done after LateUpdate, so a coroutine waiting on it
            // resumes in frame 12. A web request is done at the top of the next frame instead.
            // Unity takes as many frames as the load needs.
            if (scene != null) { progress = 0.9f; return; }
            onDone?.Invoke();
            progress = 1;
            isDone = true;
            Host.operations.Remove(this);
        }
    }
}
