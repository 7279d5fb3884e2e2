// Stand-in for the Unity player loop, played by the host program (example/ and tests/): it keeps
// the live objects, calls their life-cycle methods by name and runs frames at a fixed step.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameStep = 0.02f;

        internal static int frame;
        private static readonly List<GameObject> objects = new List<GameObject>();
        private static List<GameObject> building;
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            building?.Add(go);
        }

        internal static void Unregister(GameObject go)
        {
            objects.Remove(go);
        }

        internal static GameObject[] Objects()
        {
            return objects.ToArray();
        }

        internal static Component[] ActiveComponents()
        {
            return objects.Where(x => x.activeInHierarchy).SelectMany(x => x.components).ToArray();
        }

        /// <summary>
        /// Builds a scene: objects made by the builder wake only once it has set them all up, in
        /// the order they were made, as Unity wakes a loaded scene.
        /// </summary>
        internal static void Build(Action builder)
        {
            building = new List<GameObject>();
            List<GameObject> built = building;
            try
            {
                builder();
            }
            finally
            {
                building = null;
            }
            foreach (GameObject go in built)
            {
                WakeObject(go);
            }
        }

        internal static void Activate(GameObject root)
        {
            foreach (GameObject go in root.SelfAndDescendants().ToArray())
            {
                WakeObject(go);
            }
        }

        /// <summary>
        /// Wakes the object's behaviours while it stays active in the hierarchy.
        /// </summary>
        private static void WakeObject(GameObject go)
        {
            foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (go.activeInHierarchy)
                {
                    Wake(behaviour);
                }
            }
        }

        internal static void Wake(MonoBehaviour behaviour)
        {
            if (building != null || behaviour.destroyed)
            {
                return;
            }
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
            if (!behaviour.destroyed && behaviour.enabled && !behaviour.enabledCalled && behaviour.gameObject.activeInHierarchy)
            {
                behaviour.enabledCalled = true;
                Call(behaviour, "OnEnable");
            }
        }

        internal static void Deactivate(GameObject root)
        {
            foreach (GameObject go in root.SelfAndDescendants().ToArray())
            {
                foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToArray())
                {
                    Disable(behaviour);
                }
            }
        }

        internal static void Disable(MonoBehaviour behaviour)
        {
            behaviour.StopAllCoroutines();
            if (behaviour.enabledCalled)
            {
                behaviour.enabledCalled = false;
                Call(behaviour, "OnDisable");
            }
        }

        /// <summary>
        /// Calls the most derived method of that name up the class chain, private or not; false
        /// when there is none. A method without a parameter also takes a call with one.
        /// </summary>
        internal static bool Call(MonoBehaviour behaviour, string name, params object[] args)
        {
            MethodInfo method = Find(behaviour.GetType(), name, args.Length);
            if (method == null && args.Length == 1)
            {
                method = Find(behaviour.GetType(), name, 0);
                args = new object[0];
            }
            if (method == null)
            {
                return false;
            }
            try
            {
                method.Invoke(behaviour, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            return true;
        }

        private static MethodInfo Find(Type type, string name, int parameters)
        {
            (Type, string, int) key = (type, name, parameters);
            MethodInfo found;
            if (!methods.TryGetValue(key, out found))
            {
                for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
                }
                methods[key] = found;
            }
            return found;
        }

        private static MonoBehaviour[] Behaviours()
        {
            return objects.SelectMany(x => x.components).OfType<MonoBehaviour>().Where(x => x.enabledCalled).ToArray();
        }

        /// <summary>
        /// One frame: Start where it is due, Update, the coroutines that may go on, LateUpdate,
        /// then the clock moves on by the frame step times the time scale.
        /// </summary>
        public static void Step()
        {
            frame++;
            MonoBehaviour[] live = Behaviours();
            foreach (MonoBehaviour behaviour in live.Where(x => !x.started))
            {
                if (behaviour.enabledCalled && !behaviour.destroyed)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            Run(live, "Update");
            foreach (MonoBehaviour behaviour in live)
            {
                foreach (Coroutine coroutine in behaviour.coroutines.ToArray())
                {
                    if (!coroutine.done && !behaviour.destroyed && coroutine.frameStarted < frame && coroutine.resumeAt <= Time.timeAsDouble + 1e-6)
                    {
                        coroutine.Advance();
                    }
                }
                behaviour.coroutines.RemoveAll(x => x.done);
            }
            Run(live, "LateUpdate");
            Time.timeAsDouble += Time.deltaTime;
            SceneManager.Progress();
        }

        private static void Run(MonoBehaviour[] live, string name)
        {
            foreach (MonoBehaviour behaviour in live)
            {
                if (behaviour.enabledCalled && !behaviour.destroyed)
                {
                    Call(behaviour, name);
                }
            }
        }

        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                Call(behaviour, "OnApplicationPause", paused);
            }
        }

        /// <summary>
        /// Application quit: OnApplicationQuit on every live behaviour, then every object goes.
        /// </summary>
        public static void Quit()
        {
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                Call(behaviour, "OnApplicationQuit");
            }
            Reset();
        }

        /// <summary>
        /// Destroys every object, those kept across loads too, and sets the clock back.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.Where(x => x.transform.parent == null).ToArray())
            {
                go.DestroyWhole();
            }
            objects.Clear();
            SceneManager.CancelLoads();
            frame = 0;
            Time.timeAsDouble = 0;
            Time.timeScale = 1;
        }
    }
}
