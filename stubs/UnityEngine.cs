// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement): no Unity runs
// here. It holds only what the scripts, the example and the tests call; Engine.PlayFrame does the engine's
// frame: it advances the clock, calls Start on new components and resumes the coroutines that are due.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>
        /// This only marks the object. Unlike in Unity, a destroyed object here still compares
        /// unequal to null and can still be called; Engine merely skips its Start and its
        /// coroutines.
        /// </summary>
        public static void Destroy(Object obj)
        {
            obj.destroyed = true;
        }
        public static void DontDestroyOnLoad(Object target)
        {
            // Nothing here unloads a scene's objects.
        }
    }

    public class GameObject : Object
    {
        public bool activeSelf = true;

        public GameObject(string name)
        {
            this.name = name;
        }
        public void SetActive(bool value)
        {
            activeSelf = value;
        }
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.name = name;
            component.gameObject = this;
            // Awake runs here even on an inactive object, unlike Unity, which waits until the
            // object is activated.
            Engine.Call(component, "Awake");
            if (component is MonoBehaviour behaviour)
            {
                Engine.behaviours.Add(behaviour);
            }
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(string methodName)
        {
            StartCoroutine((IEnumerator)Engine.Call(this, methodName));
        }
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Resume(this, routine);
        }
        public void Invoke(string methodName, float time)
        {
            StartCoroutine(InvokeAfter(methodName, time));
        }
        IEnumerator InvokeAfter(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Engine.Call(this, methodName);
        }
    }

    public class WaitForSeconds
    {
        public float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Engine
    {
        static double time;
        static int frameCount;
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static List<Routine> routines = new List<Routine>();

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public double wakeAt;
        }

        public static void PlayFrame(double seconds)
        {
            time += seconds;
            frameCount++;
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (!behaviour.started && !behaviour.destroyed)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            foreach (Routine routine in routines.ToArray())
            {
                if (routine.frame <= frameCount && routine.wakeAt <= time)
                {
                    routines.Remove(routine);
                    Resume(routine.owner, routine.body);
                }
            }
        }
        // Runs a coroutine up to its next yield: null waits for the next frame, WaitForSeconds for the clock.
        internal static void Resume(MonoBehaviour owner, IEnumerator body)
        {
            if (owner.destroyed || !body.MoveNext())
            {
                return;
            }
            WaitForSeconds wait = body.Current as WaitForSeconds;
            routines.Add(new Routine { owner = owner, body = body, frame = frameCount + 1, wakeAt = wait == null ? 0 : time + wait.seconds });
        }
        internal static object Call(object target, string methodName)
        {
            MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return method == null ? null : method.Invoke(target, null);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class PlayerPrefs
    {
        public static SortedDictionary<string, int> values = new SortedDictionary<string, int>();

        public static int GetInt(string key)
        {
            int value;
            values.TryGetValue(key, out value);
            return value;
        }
        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }
    }

    public enum RuntimePlatform { LinuxPlayer, OSXPlayer, IPhonePlayer, Android }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        static Scene activeScene;

        public static Scene GetActiveScene()
        {
            return activeScene;
        }
        /// <summary>
        /// The name changes at once and no object is unloaded or created, whereas Unity finishes
        /// the load in a later frame and replaces the scene's objects.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            activeScene.name = sceneName;
        }
    }
}
