// Stand-in for Unity's scene loading: the host registers a builder for each scene by name, as
// Unity would read the scene's file.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AsyncOperation
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation = true;
        internal string scene;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        private static readonly List<AsyncOperation> loading = new List<AsyncOperation>();

        public static void Register(string scene, Action builder)
        {
            builders[scene] = builder;
        }

        public static void LoadScene(string scene)
        {
            Unload();
            Engine.Build(builders[scene]);
        }

        /// <summary>
        /// The progress climbs over a few frames to 0.9 and waits there until the scene may come
        /// in.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string scene)
        {
            AsyncOperation operation = new AsyncOperation { scene = scene };
            loading.Add(operation);
            return operation;
        }

        internal static void Progress()
        {
            foreach (AsyncOperation operation in loading.ToArray())
            {
                if (operation.progress < 0.9f)
                {
                    operation.progress = Math.Min(0.9f, operation.progress + 0.3f);
                }
                else if (operation.allowSceneActivation)
                {
                    loading.Remove(operation);
                    LoadScene(operation.scene);
                    operation.progress = 1;
                    operation.isDone = true;
                }
            }
        }

        internal static void CancelLoads()
        {
            loading.Clear();
        }

        /// <summary>
        /// Destroys the objects of the current scene, but for those kept with DontDestroyOnLoad.
        /// </summary>
        private static void Unload()
        {
            foreach (GameObject go in Engine.Objects().Where(x => x.transform.parent == null && !x.kept))
            {
                go.DestroyWhole();
            }
        }
    }
}
