// Stand-in for Unity's runtime services: Time, Debug, Application, Gizmos and the attributes the
// scripts carry.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        internal static double timeAsDouble;

        public static float timeScale = 1;

        public static float deltaTime
        {
            get { return Engine.FrameStep * timeScale; }
        }

        public static float time
        {
            get { return (float)timeAsDouble; }
        }
    }

    public static class Debug
    {
        /// <summary>
        /// A setting of the host: a debug build prints what a release build would open.
        /// </summary>
        public static bool isDebugBuild { get; set; }

        public static void Log(object message)
        {
            Console.WriteLine("[log] " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("[error] " + message);
        }
    }

    public static class Application
    {
        private static string dataPath;

        /// <summary>
        /// A setting of the host: the application's identifier in its store.
        /// </summary>
        public static string bundleIdentifier { get; set; } = "com.pelnedex.convoy";

        /// <summary>
        /// A folder that lasts between runs; by default one for this application under the
        /// user's local application data.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string path = dataPath ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), bundleIdentifier);
                Directory.CreateDirectory(path);
                return path;
            }
            set { dataPath = value; }
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("[url] " + url);
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ContextMenu : Attribute
    {
        public readonly string menuItem;

        public ContextMenu(string itemName)
        {
            menuItem = itemName;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent)
        {
        }
    }
}
