// Stand-in for the Unity engine's player loop, for the host program: scenes registered by name,
// the script life cycle, coroutines, trigger checks and one frame at a time. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static bool building;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();
        static readonly MainThread mainThread = new MainThread();
        static string pendingScene;
        static bool tapPending;
        static readonly HashSet<KeyCode> keysPending = new HashSet<KeyCode>();
        internal static int frameCount;
        internal static double time, levelLoadTime;

        /// <summary>The GUI labels drawn in the last frame.</summary>
        public static readonly List<string> Labels = new List<string>();

        /// <summary>Every live object, in the order made.</summary>
        public static IReadOnlyList<GameObject> Objects => objects;

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>Builds the named scene at the end of the current (or next) frame.</summary>
        public static void LoadScene(string name) => pendingScene = name;

        /// <summary>A touch (mouse button 0) in the next frame.</summary>
        public static void Tap() => tapPending = true;

        public static void PressKey(KeyCode key) => keysPending.Add(key);

        /// <summary>Runs an action (a button click) at the start of the next frame; an exception is
        /// logged.</summary>
        public static void Send(Action action) =>
            new Task(() => { try { action(); } catch (Exception e) { Debug.LogException(e is TargetInvocationException t ? t.InnerException : e); } }).Start(mainThread);

        /// <summary>Forgets every object, coroutine and pending input, and sets the clock to 0.</summary>
        public static void Reset()
        {
            objects.Clear();
            coroutines.Clear();
            touching.Clear();
            Labels.Clear();
            keysPending.Clear();
            tapPending = false;
            pendingScene = null;
            time = levelLoadTime = 0;
            frameCount = 0;
            Time.deltaTime = 0;
            Application.Reset();
        }

        /// <summary>Runs one frame of the given length in seconds.</summary>
        public static void Frame(float seconds) => mainThread.Run(() =>
        {
            // Unlike Unity, this frame calls no FixedUpdate or LateUpdate. It checks triggers
            // after Update instead of in a physics step before it, and it resumes
            // WaitForEndOfFrame coroutines before OnGUI, where Unity resumes them after OnGUI and
            // rendering.
            frameCount++;
            time += seconds;
            Time.deltaTime = seconds;
            Input.mouseDown = tapPending;
            Input.keysDown.Clear();
            Input.keysDown.UnionWith(keysPending);
            tapPending = false;
            keysPending.Clear();
            mainThread.RunQueued();

            List<MonoBehaviour> all = LiveBehaviours();
            foreach (MonoBehaviour b in all)
                if (!b.started && IsLive(b)) { b.started = true; Call(b, "Start"); }
            foreach (MonoBehaviour b in all)
                if (b.started && IsLive(b)) Call(b, "Update");
            StepCoroutines(false);
            foreach (GameObject go in objects.ToArray())
                if (go.activeInHierarchy && go.GetComponent<Animation>() is Animation a && a.enabled) a.Tick(seconds);
            CheckTriggers();
            StepCoroutines(true);
            Labels.Clear();
            // OnGUI is called once per frame here, while Unity calls it for each GUI event, at
            // least once for layout and once for repaint.
            foreach (MonoBehaviour b in LiveBehaviours())
                if (b.started) Call(b, "OnGUI");
            Input.mouseDown = false;
            Input.keysDown.Clear();
            if (pendingScene != null) BuildScene();
        });

        static void BuildScene()
        {
            string name = pendingScene;
            pendingScene = null;
            // The old scene's objects get OnDisable but no OnDestroy here, whereas Unity sends
            // both when a scene is unloaded.
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent != null || go.keep) continue;
                if (go.activeInHierarchy) Activated(go, false);
                Destroy(go.transform);
            }
            objects.RemoveAll(o => o.destroyed);
            coroutines.RemoveAll(c => c.owner.gameObject.destroyed);
            levelLoadTime = time;
            int first = objects.Count;
            building = true;
            try { scenes[name](); }
            finally { building = false; }
            foreach (GameObject go in objects.GetRange(first, objects.Count - first))
                if (go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray())
                        if (c is MonoBehaviour b && go.activeInHierarchy) Wake(b);
        }

        static void Destroy(Transform t)
        {
            t.gameObject.destroyed = true;
            foreach (Transform child in t.children) Destroy(child);
        }

        /// <summary>Sends Awake (first time) and OnEnable to a behaviour whose object is active.</summary>
        internal static void Wake(MonoBehaviour b)
        {
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            if (b.enabled && !b.live && b.gameObject.activeInHierarchy) Enable(b);
        }

        internal static void Enable(MonoBehaviour b) { b.live = true; Call(b, "OnEnable"); }

        internal static void Disable(MonoBehaviour b) { b.live = false; Call(b, "OnDisable"); }

        /// <summary>An object's activeInHierarchy changed: tell it and its active children.</summary>
        internal static void Activated(GameObject go, bool active)
        {
            if (building || go.activeInHierarchy != active) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour b)) continue;
                if (active) Wake(b);
                else
                {
                    if (b.live) Disable(b);
                    b.StopAllCoroutines();
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Activated(child.gameObject, active);
        }

        static bool IsLive(MonoBehaviour b) => b.live && b.enabled && b.gameObject.activeInHierarchy;

        static List<MonoBehaviour> LiveBehaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is MonoBehaviour b && IsLive(b)) list.Add(b);
            return list;
        }

        /// <summary>Calls a script method by name, if the script has one; an exception is logged.</summary>
        internal static void Call(MonoBehaviour b, string method, object arg = null)
        {
            Type type = b.GetType();
            if (!methods.TryGetValue((type, method), out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(method, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                methods[(type, method)] = m;
            }
            if (m == null) return;
            try { m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { routine = routine, owner = owner };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            c.frame = frameCount;
            try
            {
                if (!c.routine.MoveNext()) { c.done = true; return; }
            }
            catch (Exception e) { Debug.LogException(e); c.done = true; return; }
            c.wait = c.routine.Current;
            if (c.wait is WaitForSeconds w) c.resumeAt = time + w.seconds - 1e-6;
            else if (c.wait is IEnumerator nested) c.wait = Start(c.owner, nested);
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                bool ready = c.wait is WaitForEndOfFrame ? endOfFrame
                    : !endOfFrame && c.frame < frameCount
                      && (!(c.wait is WaitForSeconds) || time >= c.resumeAt)
                      && (!(c.wait is Coroutine inner) || inner.done);
                if (ready) Step(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        /// <summary>OnTriggerEnter to both objects when two active boxes start to overlap.</summary>
        static void CheckTriggers()
        {
            var boxes = new List<BoxCollider>();
            foreach (GameObject go in objects)
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is BoxCollider box && box.enabled) boxes.Add(box);
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            // Here any two enabled boxes on different objects count, whatever their isTrigger and
            // with no Rigidbody. Unity sends trigger messages only when one collider is a trigger
            // and one of the two has a Rigidbody. No OnTriggerStay, OnTriggerExit or
            // OnCollisionEnter is ever sent here.
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                    if (boxes[i].gameObject != boxes[j].gameObject && boxes[i].bounds.Intersects(boxes[j].bounds))
                        now.Add((boxes[i], boxes[j]));
            HashSet<(BoxCollider, BoxCollider)> before = touching;
            touching = now;
            foreach (var (a, b) in now)
            {
                if (before.Contains((a, b))) continue;
                SendTrigger(a.gameObject, b);
                SendTrigger(b.gameObject, a);
            }
        }

        static void SendTrigger(GameObject go, Collider other)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour b && IsLive(b)) Call(b, "OnTriggerEnter", other);
        }

        /// <summary>Runs the frame as a task on this scheduler, so that tasks the scripts continue
        /// (ContinueWith) run on the same thread at the start of the next frame.</summary>
        sealed class MainThread : TaskScheduler
        {
            readonly Queue<Task> queued = new Queue<Task>();

            public void Run(Action frame)
            {
                var task = new Task(frame);
                task.RunSynchronously(this);
                if (task.IsFaulted) ExceptionDispatchInfo.Capture(task.Exception.InnerException).Throw();
            }

            public void RunQueued()
            {
                while (true)
                {
                    Task next;
                    lock (queued) { if (queued.Count == 0) return; next = queued.Dequeue(); }
                    TryExecuteTask(next);
                }
            }

            protected override void QueueTask(Task task) { lock (queued) queued.Enqueue(task); }
            protected override bool TryExecuteTaskInline(Task task, bool wasQueued) => !wasQueued && TryExecuteTask(task);
            protected override IEnumerable<Task> GetScheduledTasks() { lock (queued) return queued.ToArray(); }
        }
    }
}
