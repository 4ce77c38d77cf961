// The engine stand-in's runtime, the part of the host that Unity itself would be: the scene's objects, the
// script lifecycle (Awake, OnEnable, Start, Update, LateUpdate, OnGUI, OnDisable, OnDestroy), coroutines, the
// frame loop with simulated time, trigger overlaps, animator events and the printed output. The example and
// the tests drive it; the game's scripts never call it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Collider> colliders = new List<Collider>();
        static readonly List<Component> loaded = new List<Component>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<Coroutine> running = new List<Coroutine>();
        static readonly List<KeyValuePair<int, Action>> later = new List<KeyValuePair<int, Action>>();
        static readonly HashSet<MonoBehaviour> live = new HashSet<MonoBehaviour>();
        static readonly HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();
        static readonly HashSet<KeyCode> keysPressed = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static readonly List<Animator> animators = new List<Animator>();
        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo[]> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo[]>();
        static bool loading;

        /// <summary>Seconds of game time per frame before timeScale.</summary>
        public static float FrameStep = 1f / 60f;
        public static TextWriter Out = Console.Out;
        /// <summary>Every line printed since the last Reset: log lines and what the stand-ins print.</summary>
        public static readonly List<string> Output = new List<string>();
        /// <summary>Raised by Reset; stand-ins with static state clear it here.</summary>
        public static event Action Resetting;
        public static bool QuitRequested { get; internal set; }

        /// <summary>Active objects of the scene, in creation order; prefabs are not part of it.</summary>
        public static IEnumerable<GameObject> SceneObjects
        {
            get { return objects.ToArray().Where(go => !go.destroyed && !go.isAsset && go.activeInHierarchy); }
        }

        public static void Print(string line)
        {
            Output.Add(line);
            if (Out != null)
            {
                Out.WriteLine(line);
            }
        }

        /// <summary>Runs the action from the frame loop after that many frames.</summary>
        public static void Later(Action action, int frames = 1)
        {
            later.Add(new KeyValuePair<int, Action>(Time.frameCount + Math.Max(1, frames), action));
        }

        /// <summary>Drops the whole scene and the engine's state, so a new scene can be loaded.</summary>
        public static void Reset(int seed = 0)
        {
            if (Resetting != null)
            {
                Resetting();
            }
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
            }
            objects.Clear();
            behaviours.Clear();
            colliders.Clear();
            loaded.Clear();
            toDestroy.Clear();
            running.Clear();
            later.Clear();
            live.Clear();
            touching.Clear();
            keysPressed.Clear();
            keysDown.Clear();
            animators.Clear();
            Output.Clear();
            loading = false;
            QuitRequested = false;
            Time.Reset();
            GUI.EndPass();
            Random.seed = seed;
        }

        /// <summary>Objects and components made until EndScene form one loaded scene: none wakes before EndScene.</summary>
        public static void BeginScene()
        {
            loading = true;
        }

        /// <summary>Wakes the loaded scene: Awake and OnEnable for every component of its active objects, all before any Start.</summary>
        public static void EndScene()
        {
            loading = false;
            Component[] batch = loaded.ToArray();
            loaded.Clear();
            foreach (Component c in batch)
            {
                Cloner.ApplySerializedDefaults(c);
            }
            foreach (Component c in batch)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.destroyed && !mb.gameObject.isAsset && mb.gameObject.activeInHierarchy)
                {
                    Wake(mb);
                }
            }
        }

        /// <summary>Makes the object a prefab: it leaves the scene and can only be cloned.</summary>
        public static GameObject MakeAsset(GameObject go)
        {
            go.transform.parent = null;
            go.assetRoot = true;
            return go;
        }

        /// <summary>The back key or another key, down for the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            keysPressed.Add(key);
        }

        /// <summary>The app goes to the background (false) or comes back (true).</summary>
        public static void SetFocus(bool focused)
        {
            foreach (MonoBehaviour mb in LiveBehaviours())
            {
                Invoke(mb, "OnApplicationFocus", focused);
                Invoke(mb, "OnApplicationPause", !focused);
            }
        }

        /// <summary>Runs frames for that many seconds of unscaled time, or until the game quits.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameStep);
            for (int i = 0; i < frames && !QuitRequested; i++)
            {
                Step();
            }
        }

        /// <summary>One frame: time, Start, scheduled calls and presses, triggers, Update, coroutines, animator events, LateUpdate, OnGUI, end of frame, destruction.</summary>
        public static void Step()
        {
            // Time advances by the same FrameStep every frame, whatever work the frame does; in
            // Unity deltaTime follows real elapsed time and varies from frame to frame.
            Time.Advance(FrameStep);
            keysDown.Clear();
            keysDown.UnionWith(keysPressed);
            keysPressed.Clear();

            StartPending();
            foreach (var call in later.Where(c => c.Key <= Time.frameCount).ToArray())
            {
                later.Remove(call);
                Guard(call.Value);
            }

            // Trigger overlaps are checked once per frame and no FixedUpdate message is ever sent,
            // whereas Unity calls FixedUpdate and steps physics at its own fixed timestep, zero or
            // more times per frame.
            Physics.Simulate(colliders, touching);
            Broadcast("Update");
            ResumeCoroutines(false);
            foreach (Animator animator in animators.ToArray())
            {
                animator.DeliverDueEvents();
            }
            Broadcast("LateUpdate");
            // OnGUI runs once per frame in this stub; Unity calls it several times per frame, once
            // for each GUI event such as layout, repaint and input.
            Broadcast("OnGUI");
            GUI.EndPass();
            ResumeCoroutines(true);
            DestroyPending();
        }

        static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        // ---------------------------------------------------------------- objects and components

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static Component CreateComponent(Type type, GameObject go)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.owner = go;
            go.components.Add(c);
            if (c is MonoBehaviour)
            {
                behaviours.Add((MonoBehaviour)c);
            }
            if (c is Collider)
            {
                colliders.Add((Collider)c);
            }
            return c;
        }

        internal static void ComponentAdded(Component c)
        {
            if (loading)
            {
                loaded.Add(c);
                return;
            }
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && !mb.gameObject.isAsset && mb.gameObject.activeInHierarchy)
            {
                Wake(mb);
            }
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (mb.awoken || mb.destroyed)
            {
                return;
            }
            mb.awoken = true;
            Invoke(mb, "Awake", null);
            SyncEnabled(mb);
        }

        /// <summary>Brings OnEnable/OnDisable in line with enabled and the object's active state.</summary>
        static void SyncEnabled(MonoBehaviour mb)
        {
            bool shouldLive = mb.awoken && !mb.destroyed && mb.enabled && !mb.gameObject.isAsset && mb.gameObject.activeInHierarchy;
            if (shouldLive && live.Add(mb))
            {
                Invoke(mb, "OnEnable", null);
            }
            else if (!shouldLive && live.Remove(mb))
            {
                Invoke(mb, "OnDisable", null);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb != null && mb.awoken)
            {
                SyncEnabled(mb);
            }
        }

        /// <summary>After SetActive or a new parent: wakes, enables or disables what the change reached.</summary>
        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (loading || go.isAsset || go.activeInHierarchy == wasActive)
            {
                return;
            }
            bool nowActive = go.activeInHierarchy;
            foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(true))
            {
                if (nowActive && mb.gameObject.activeInHierarchy && !mb.awoken)
                {
                    Wake(mb);
                }
                else if (!nowActive && !mb.gameObject.activeInHierarchy)
                {
                    StopCoroutines(mb);
                }
                if (mb.awoken)
                {
                    SyncEnabled(mb);
                }
            }
        }

        static IEnumerable<MonoBehaviour> LiveBehaviours()
        {
            return behaviours.ToArray().Where(mb => live.Contains(mb) && !mb.destroyed);
        }

        static void StartPending()
        {
            for (int pass = 0; pass < 8; pass++)
            {
                MonoBehaviour[] pending = LiveBehaviours().Where(mb => !mb.started).ToArray();
                if (pending.Length == 0)
                {
                    return;
                }
                foreach (MonoBehaviour mb in pending)
                {
                    if (!mb.started && live.Contains(mb))
                    {
                        mb.started = true;
                        Invoke(mb, "Start", null);
                    }
                }
            }
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in LiveBehaviours())
            {
                if (mb.started && live.Contains(mb) && Find(mb.GetType(), message).Length > 0)
                {
                    Invoke(mb, message, null);
                }
            }
        }

        internal static void ScheduleDestroy(Object obj)
        {
            if (!toDestroy.Contains(obj))
            {
                toDestroy.Add(obj);
            }
        }

        static void DestroyPending()
        {
            Object[] batch = toDestroy.ToArray();
            toDestroy.Clear();
            foreach (Object obj in batch)
            {
                if (obj.destroyed)
                {
                    continue;
                }
                GameObject go = obj as GameObject;
                if (go != null)
                {
                    Transform[] all = go.GetComponentsInChildren<Transform>(true);
                    foreach (Transform t in all)
                    {
                        foreach (Component c in t.gameObject.components.ToArray())
                        {
                            DestroyComponent(c);
                        }
                    }
                    foreach (Transform t in all)
                    {
                        t.gameObject.destroyed = true;
                        objects.Remove(t.gameObject);
                    }
                    Transform parent = go.transform.parentTransform;
                    if (parent != null)
                    {
                        parent.children.Remove(go.transform);
                        go.transform.parentTransform = null;
                    }
                }
                else
                {
                    DestroyComponent((Component)obj);
                    ((Component)obj).gameObject.components.Remove((Component)obj);
                }
            }
        }

        static void DestroyComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                if (live.Remove(mb))
                {
                    Invoke(mb, "OnDisable", null);
                }
                if (mb.awoken)
                {
                    Invoke(mb, "OnDestroy", null);
                }
                StopCoroutines(mb);
                behaviours.Remove(mb);
            }
            if (c is Collider)
            {
                colliders.Remove((Collider)c);
            }
            c.destroyed = true;
        }

        // ---------------------------------------------------------------- messages

        static MethodInfo[] Find(Type type, string name)
        {
            MethodInfo[] found;
            var key = new KeyValuePair<Type, string>(type, name);
            if (!methods.TryGetValue(key, out found))
            {
                found = new MethodInfo[0];
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && m.GetParameters().Length <= 1).ToArray();
                    if (found.Length > 0)
                    {
                        break;
                    }
                }
                methods[key] = found;
            }
            return found;
        }

        /// <summary>
        /// Calls a message by name on one script, private methods included, with the value when the method takes
        /// one; an IEnumerator result runs as a coroutine. Exceptions are printed and the caller goes on.
        /// </summary>
        internal static void Invoke(MonoBehaviour mb, string name, object value)
        {
            MethodInfo[] candidates = Find(mb.GetType(), name);
            if (candidates.Length == 0)
            {
                return;
            }
            MethodInfo method = candidates.FirstOrDefault(m => m.GetParameters().Length == 1 && value != null
                && m.GetParameters()[0].ParameterType.IsInstanceOfType(value)) ?? candidates.FirstOrDefault(m => m.GetParameters().Length == 0);
            if (method == null)
            {
                return;
            }
            try
            {
                object result = method.Invoke(mb, method.GetParameters().Length == 1 ? new[] { value } : null);
                // Any message that returns an IEnumerator becomes a coroutine here, Update and
                // Awake included, whereas Unity does not run Update as a coroutine.
                IEnumerator routine = result as IEnumerator;
                if (routine != null)
                {
                    StartCoroutine(mb, routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        // ---------------------------------------------------------------- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (!mb.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(mb, routine);
            Advance(c);
            if (!c.done)
            {
                running.Add(c);
                mb.coroutines.Add(c);
            }
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine c in mb.coroutines)
            {
                c.done = true;
            }
            mb.coroutines.Clear();
        }

        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                if (c.stack.Count == 0)
                {
                    c.done = true;
                    break;
                }
                IEnumerator top = c.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.done = true;
                    break;
                }
                if (c.done)
                {
                    break;
                }
                if (!moved)
                {
                    c.stack.Pop();
                    continue;
                }
                c.yieldFrame = Time.frameCount;
                c.waitFor = top.Current;
                c.resumeTime = c.waitFor is WaitForSeconds ? Time.time + ((WaitForSeconds)c.waitFor).seconds : 0;
                IEnumerator nested = c.waitFor as IEnumerator;
                if (nested != null)
                {
                    c.stack.Push(nested);
                    continue;
                }
                Coroutine other = c.waitFor as Coroutine;
                if (other != null && other.done)
                {
                    continue;
                }
                break;
            }
            if (c.done)
            {
                c.owner.coroutines.Remove(c);
            }
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            if (c.waitFor is WaitForEndOfFrame)
            {
                return endOfFrame;
            }
            if (endOfFrame)
            {
                return false;
            }
            if (c.waitFor is Coroutine)
            {
                return ((Coroutine)c.waitFor).done;
            }
            if (c.waitFor is WWW)
            {
                return ((WWW)c.waitFor).Finish();
            }
            // Any other yielded value, WaitForFixedUpdate included, resumes on a later frame once
            // Time.time reaches resumeTime; Unity resumes WaitForFixedUpdate after the physics
            // step instead.
            return Time.frameCount > c.yieldFrame && Time.time >= c.resumeTime;
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (!c.done && (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy))
                {
                    c.done = true;
                }
                if (!c.done && Ready(c, endOfFrame))
                {
                    Advance(c);
                }
            }
            running.RemoveAll(c => c.done);
        }
    }
}
