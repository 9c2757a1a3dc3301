// Stand-in for the Unity player loop, its scene loading and its async support: the host drives the
// frames with Engine.Frame, and awaits resume inside the frame loop as they do in Unity.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// One fixed step of game time a frame.
        /// </summary>
        public const float Step = 1 / 60f;

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<string> Loaded = new List<string>();
        internal static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        internal static readonly List<(string Name, AsyncOperation Operation)> Loads = new List<(string, AsyncOperation)>();
        internal static string Building;
        internal static double Now;
        private static readonly List<(YieldInstruction Instruction, Action Then)> Waits = new List<(YieldInstruction, Action)>();
        private static readonly List<Object> Doomed = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> Messages = new Dictionary<(Type, string), MethodInfo>();
        private static readonly FrameContext Context = new FrameContext();
        private static List<Action> _endOfFrame = new List<Action>();

        /// <summary>
        /// Scenes are engine data: the host registers how each is built.
        /// </summary>
        public static void RegisterScene(string name, Action build) => Scenes[name] = build;

        /// <summary>
        /// Starts anew, as a new process would: no objects, scenes, waits or time.
        /// </summary>
        public static void Reset()
        {
            foreach (var gameObject in Objects) MarkDestroyed(gameObject);
            Objects.Clear();
            Loaded.Clear();
            Scenes.Clear();
            Loads.Clear();
            Waits.Clear();
            Doomed.Clear();
            _endOfFrame.Clear();
            Context.Posted.Clear();
            Now = 0;
            Input.SetMouse(Vector2.zero, false);
            Input.EndFrame();
            Application.Reset();
            SynchronizationContext.SetSynchronizationContext(Context);
        }

        public static void Frame()
        {
            SynchronizationContext.SetSynchronizationContext(Context);
            Now += Step;
            foreach (var load in Loads.ToList())
            {
                Loads.Remove(load);
                Build(load.Name);
                load.Operation.isDone = true;
            }

            Context.Run();
            foreach (var behaviour in Behaviours().Where(b => !b.Started))
            {
                behaviour.Started = true;
                Send(behaviour, "Start");
            }

            // FixedUpdate runs exactly once per frame in this stub, in step with Update; Unity
            // runs it zero or more times a frame, once for each fixed timestep that has passed.
            Broadcast("FixedUpdate");
            Broadcast("Update");
            foreach (var wait in Waits.ToList().Where(w => w.Instruction.Ready))
            {
                Waits.Remove(wait);
                Guard(wait.Then);
            }

            Context.Run();
            Broadcast("LateUpdate");
            var endOfFrame = _endOfFrame;
            _endOfFrame = new List<Action>();
            foreach (var then in endOfFrame) Guard(then);
            Context.Run();
            foreach (var obj in Doomed.ToList()) Remove(obj);
            Doomed.Clear();
            Input.EndFrame();
        }

        internal static void Wait(YieldInstruction instruction, Action then)
        {
            if (instruction is WaitForEndOfFrame) _endOfFrame.Add(then);
            else Waits.Add((instruction, then));
        }

        internal static void AtEndOfFrame(Action then) => _endOfFrame.Add(then);

        internal static bool InLoadedScene(GameObject gameObject) => gameObject.Scene != null && Loaded.Contains(gameObject.Scene);

        /// <summary>
        /// Sends Awake to the components of the active objects under this one that have not had it,
        /// unless a scene is being built (it is sent once all its objects exist).
        /// </summary>
        internal static void WakeUp(GameObject root)
        {
            if (Building != null || !InLoadedScene(root)) return;
            foreach (var gameObject in root.Subtree(false).ToList()) Awaken(gameObject);
        }

        internal static void WakeUp(Component component)
        {
            if (Building == null && InLoadedScene(component.gameObject) && component.gameObject.activeInHierarchy) Awaken(component);
        }

        internal static void Destroy(Object obj)
        {
            if (obj is not null && !Doomed.Contains(obj)) Doomed.Add(obj);
        }

        internal static void Send(MonoBehaviour behaviour, string message, object value = null)
        {
            var type = behaviour.GetType();
            if (!Messages.TryGetValue((type, message), out var method))
            {
                for (var t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public |
                                                  BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                }

                Messages[(type, message)] = method;
            }

            if (method == null) return;
            try
            {
                method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        private static void Build(string name)
        {
            Loaded.Add(name);
            Building = name;
            try
            {
                Scenes[name]();
            }
            finally
            {
                Building = null;
            }

            foreach (var gameObject in Objects.Where(o => o.Scene == name && o.activeInHierarchy).ToList()) Awaken(gameObject);
        }

        private static void Awaken(GameObject gameObject)
        {
            foreach (var component in gameObject.Components.ToList()) Awaken(component);
        }

        private static void Awaken(Component component)
        {
            if (component.Awoken || !(component is MonoBehaviour behaviour)) return;
            behaviour.Awoken = true;
            Send(behaviour, "Awake");
        }

        private static List<MonoBehaviour> Behaviours() =>
            Objects.Where(o => InLoadedScene(o) && o.activeInHierarchy).SelectMany(o => o.Components)
                .OfType<MonoBehaviour>().Where(b => b.Awoken && b.enabled).ToList();

        private static void Broadcast(string message)
        {
            foreach (var behaviour in Behaviours().Where(b => b.Started)) Send(behaviour, message);
        }

        private static void Remove(Object obj)
        {
            if (obj.Destroyed) return;
            if (obj is GameObject gameObject)
            {
                var all = gameObject.Subtree().ToList();
                foreach (var behaviour in all.SelectMany(o => o.Components).OfType<MonoBehaviour>().Where(b => b.Awoken).ToList())
                {
                    Send(behaviour, "OnDestroy");
                }

                gameObject.transform.parent?.Children.Remove(gameObject.transform);
                foreach (var o in all) MarkDestroyed(o);
                Objects.RemoveAll(all.Contains);
            }
            else if (obj is Component component)
            {
                if (component is MonoBehaviour behaviour && behaviour.Awoken) Send(behaviour, "OnDestroy");
                component.gameObject.Components.Remove(component);
                component.Destroyed = true;
            }
            else
            {
                obj.Destroyed = true;
            }
        }

        private static void MarkDestroyed(GameObject gameObject)
        {
            gameObject.Destroyed = true;
            foreach (var component in gameObject.Components) component.Destroyed = true;
        }

        /// <summary>
        /// As in Unity, an exception in a script is logged and the frame goes on.
        /// </summary>
        private static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }

        private sealed class FrameContext : SynchronizationContext
        {
            internal readonly ConcurrentQueue<(SendOrPostCallback Callback, object State)> Posted =
                new ConcurrentQueue<(SendOrPostCallback, object)>();

            public override void Post(SendOrPostCallback callback, object state) => Posted.Enqueue((callback, state));

            internal void Run()
            {
                while (Posted.TryDequeue(out var posted)) Guard(() => posted.Callback(posted.State));
            }
        }
    }

    public static class Time
    {
        /// <summary>
        /// Every frame lasts Engine.Step, 1/60 of a second, in this stub; Unity measures deltaTime
        /// and unscaledDeltaTime from the real length of each frame, so they vary.
        /// </summary>
        public static float deltaTime => Engine.Step;
        public static float unscaledDeltaTime => Engine.Step;
        public static float time => (float)Engine.Now;
        /// <summary>
        /// This stub gives simulated game time here; Unity's realtimeSinceStartup counts real
        /// seconds since the player started, whatever the frame rate.
        /// </summary>
        public static float realtimeSinceStartup => (float)Engine.Now;
    }
}

namespace UnityEngine.SceneManagement
{
    using System.Linq;

    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public static class SceneManager
    {
        /// <summary>
        /// Builds the registered scene in the next frame; an unknown name logs an error and gives
        /// null, as in Unity.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            // The mode argument is ignored: a Single load leaves the other loaded scenes in place
            // in this stub, while Unity unloads them.
            if (!Engine.Scenes.ContainsKey(sceneName))
            {
                Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings");
                return null;
            }

            var operation = new AsyncOperation();
            Engine.Loads.Add((sceneName, operation));
            return operation;
        }

        /// <summary>
        /// Destroys the scene's objects at the end of the frame.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            var operation = new AsyncOperation();
            foreach (var root in Engine.Objects.Where(o => o.Scene == sceneName && o.transform.parent is null))
            {
                Object.Destroy(root);
            }

            Engine.Loaded.Remove(sceneName);
            Engine.AtEndOfFrame(() => operation.isDone = true);
            return operation;
        }
    }
}
