// Stand-in for the Unity engine, which can't be had here: only what this project's scripts call,
// run by a console host that advances the clock itself. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        /// <summary>
        /// Destruction is marked at once here, where Unity delays it until after the current Update
        /// loop and also destroys child objects.
        /// </summary>
        public static void Destroy(Object obj)
        {
            obj.destroyed = true;
            if (obj is GameObject go)
            {
                foreach (Component component in go.components)
                {
                    component.destroyed = true;
                }
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }

        public GameObject()
        {
            transform = new Transform();
            transform.gameObject = this;
        }

        /// <summary>
        /// Only Awake is called here; Unity also calls OnEnable, and Start before the next Update,
        /// which this stub never calls.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            component.CallMethod("Awake");
            return component;
        }

        /// <summary>
        /// Components without the method are skipped silently, where Unity's SendMessage by default
        /// logs an error when no receiver is found.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (Component component in components.ToArray())
            {
                if (!component.destroyed)
                {
                    component.CallMethod(methodName, value);
                }
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        internal void CallMethod(string methodName, params object[] args)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, args);
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; }
    }

    public record struct Vector3(float x, float y, float z);

    public record struct Quaternion(float x, float y, float z, float w);

    public class MonoBehaviour : Component
    {
        public void Invoke(string methodName, float time)
        {
            Time.Schedule(this, methodName, time, 0f, () => CallMethod(methodName));
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Time.Schedule(this, methodName, time, repeatRate, () => CallMethod(methodName));
        }

        public void CancelInvoke(string methodName)
        {
            Time.Cancel(this, methodName);
        }

        /// <summary>
        /// No Coroutine handle is returned, and a yield other than WaitForSeconds, null included,
        /// resumes at the same clock time within the current Advance, where Unity waits a frame.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                float wait = routine.Current is WaitForSeconds seconds ? seconds.seconds : 0f;
                Time.Schedule(this, null, wait, 0f, () => StartCoroutine(routine));
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        private class Timer
        {
            public MonoBehaviour owner;
            public string name;
            public float due;
            public float repeatRate;
            public Action action;
        }

        private static readonly List<Timer> timers = new List<Timer>();

        public static float time { get; private set; }

        internal static void Schedule(MonoBehaviour owner, string name, float delay, float repeatRate, Action action)
        {
            timers.Add(new Timer { owner = owner, name = name, due = time + delay, repeatRate = repeatRate, action = action });
        }

        internal static void Cancel(MonoBehaviour owner, string name)
        {
            timers.RemoveAll(timer => timer.owner == owner && timer.name == name);
        }

        /// <summary>
        /// The host's clock: moves time on by the given seconds and runs every call that falls due,
        /// earliest first.
        /// </summary>
        public static void Advance(float seconds)
        {
            float end = time + seconds;
            while (true)
            {
                timers.RemoveAll(timer => timer.owner.destroyed);
                Timer next = null;
                foreach (Timer timer in timers)
                {
                    if (timer.due <= end && (next == null || timer.due < next.due))
                    {
                        next = timer;
                    }
                }
                if (next == null)
                {
                    break;
                }
                time = next.due;
                if (next.repeatRate > 0f)
                {
                    next.due += next.repeatRate;
                }
                else
                {
                    timers.Remove(next);
                }
                next.action();
            }
            time = end;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Console.WriteLine(format, args);
        }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static bool QuitCalled { get; set; }

        public static void Quit()
        {
            QuitCalled = true;
            Debug.Log("[Unity stand-in] Application.Quit");
        }
    }
}

namespace UnityEngine.UI
{
}

namespace UnityEngine.SceneManagement
{
    public record struct Scene(int buildIndex);

    public static class SceneManager
    {
        private static Scene activeScene = new Scene(0);

        public static Scene GetActiveScene()
        {
            return activeScene;
        }

        /// <summary>
        /// The index switches at once and no objects are destroyed, where Unity loads the scene on
        /// the next frame and unloads the old scene's objects unless they are kept by
        /// DontDestroyOnLoad.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            activeScene = new Scene(sceneBuildIndex);
            Debug.Log("[Unity stand-in] scene " + sceneBuildIndex + " loaded");
        }
    }
}
