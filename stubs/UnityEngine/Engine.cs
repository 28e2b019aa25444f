// Stand-in for Unity's player loop and the input and time it hands the scripts: Engine (the host's
// entry: a new scene, one frame, the physics engine's trigger call), Time, Screen, SleepTimeout,
// Input with Touch and TouchPhase.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Func<bool>> frameTasks = new List<Func<bool>>();
        static readonly HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour>();
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        internal static double now;

        /// <summary>
        /// Empties the scene and starts the clock again, as loading a scene at launch does.
        /// </summary>
        public static void LoadScene()
        {
            objects.Clear();
            coroutines.Clear();
            frameTasks.Clear();
            awoken.Clear();
            started.Clear();
            now = 0;
            Time.deltaTime = 0;
            Input.SetTouches();
        }

        /// <summary>
        /// One frame: the clock moves on, active behaviours get Awake and Start once, then Update,
        /// then per-frame tasks and coroutines whose wait is over go on.
        /// </summary>
        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            now += deltaTime;
            foreach (MonoBehaviour behaviour in Live().Where(b => awoken.Add(b)))
            {
                Call(behaviour, "Awake");
            }
            foreach (MonoBehaviour behaviour in Live().Where(b => started.Add(b)))
            {
                Call(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in Live().Where(started.Contains))
            {
                Call(behaviour, "Update");
            }
            frameTasks.RemoveAll(task => !task());
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (!coroutine.owner.gameObject.activeInHierarchy)
                {
                    coroutine.done = true;
                }
                else if (now >= coroutine.resumeAt)
                {
                    coroutine.Step();
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        /// <summary>
        /// Calls task once a frame, after Update, until it returns false.
        /// </summary>
        public static void AddFrameTask(Func<bool> task)
        {
            frameTasks.Add(task);
        }

        /// <summary>
        /// What the physics engine does when other enters target's trigger collider.
        /// </summary>
        public static void SendTriggerEnter(GameObject target, Collider other)
        {
            foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>().ToArray())
            {
                Call(behaviour, "OnTriggerEnter", other);
            }
        }

        static MonoBehaviour[] Live()
        {
            return objects.Where(go => go.activeInHierarchy)
                .SelectMany(go => go.components.OfType<MonoBehaviour>()).ToArray();
        }

        static void Call(MonoBehaviour behaviour, string message, params object[] args)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
            {
                try
                {
                    method.Invoke(behaviour, args);
                }
                catch (TargetInvocationException e)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }
    }

    public static class Time
    {
        public static float time { get { return (float)Engine.now; } }
        public static float deltaTime { get; internal set; }
    }

    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static Touch[] touches = new Touch[0];

        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }

        /// <summary>
        /// The fingers on the screen from now on; none when called with nothing.
        /// </summary>
        public static void SetTouches(params Touch[] fingers)
        {
            touches = fingers;
        }
    }
}
