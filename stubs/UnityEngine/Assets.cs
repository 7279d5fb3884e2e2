// Stand-in for Unity's assets and saved state: ScriptableObject, Resources (JSON files beside the
// program), PlayerPrefs (a file under persistentDataPath) and the serializer's filling of fields.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            // The new instance gets no Awake or OnEnable call here, while Unity's CreateInstance
            // calls both.
            T instance = (T)Activator.CreateInstance(typeof(T), true);
            Serializer.FillNulls(instance);
            return instance;
        }
    }

    public static class Resources
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            Converters = { new JsonStringEnumConverter() },
        };

        /// <summary>
        /// Reads Resources/PATH.json beside the program: its "m_Script" names the ScriptableObject
        /// class, its other members fill that class's fields. Null where there is no such file.
        /// </summary>
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file))
            {
                return null;
            }
            string json = File.ReadAllText(file);
            // Only ScriptableObject assets load here, and each call builds a new object, so
            // changes to one loaded asset do not show in the next Load; Unity also loads other
            // kinds of asset and hands back the object it has already loaded.
            string script = JsonDocument.Parse(json).RootElement.GetProperty("m_Script").GetString();
            Type type = AppDomain.CurrentDomain.GetAssemblies()
                .Select(x => x.GetType(script))
                .First(x => x != null && typeof(ScriptableObject).IsAssignableFrom(x));
            ScriptableObject asset = (ScriptableObject)JsonSerializer.Deserialize(json, type, options);
            Serializer.FillNulls(asset);
            asset.name = Path.GetFileName(path);
            return asset;
        }

        /// <summary>
        /// Does nothing here, while Unity frees the asset so that the next Load reads it again.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload)
        {
        }
    }

    public static class PlayerPrefs
    {
        private class Store
        {
            /// <summary>
            /// Each value type has its own dictionary, so one key can hold an int, a float and a
            /// string at once, where Unity keeps a single value per key.
            /// </summary>
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, float> floats = new Dictionary<string, float>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        private static Store store;
        private static string storeFile;

        private static string File
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        /// <summary>
        /// Read from the file on first use, and again when persistentDataPath has changed.
        /// </summary>
        private static Store Current
        {
            get
            {
                if (store == null || storeFile != File)
                {
                    storeFile = File;
                    store = System.IO.File.Exists(storeFile)
                        ? JsonSerializer.Deserialize<Store>(System.IO.File.ReadAllText(storeFile), new JsonSerializerOptions { IncludeFields = true })
                        : new Store();
                }
                return store;
            }
        }

        public static bool HasKey(string key)
        {
            return Current.ints.ContainsKey(key) || Current.floats.ContainsKey(key) || Current.strings.ContainsKey(key);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Current.ints.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            return Current.floats.TryGetValue(key, out float value) ? value : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Current.strings.TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Current.ints[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            Current.floats[key] = value;
        }

        public static void SetString(string key, string value)
        {
            Current.strings[key] = value;
        }

        public static void Save()
        {
            // Only this call writes the file, and Engine.Quit does not call it, while Unity also
            // writes PlayerPrefs when the application quits.
            System.IO.File.WriteAllText(File, JsonSerializer.Serialize(Current, new JsonSerializerOptions { IncludeFields = true }));
        }

        public static void DeleteAll()
        {
            store = new Store();
            storeFile = File;
            System.IO.File.Delete(storeFile);
        }
    }

    /// <summary>
    /// What Unity's serializer does to a new component or asset: a serialized field (public or
    /// [SerializeField]) of a [Serializable] class, an array or a List that is null gets a new
    /// instance or an empty collection, and so on inside it.
    /// </summary>
    internal static class Serializer
    {
        internal static void FillNulls(object target)
        {
            Fill(target, 0);
        }

        private static void Fill(object target, int depth)
        {
            if (depth > 7)
            {
                return;
            }
            for (Type type = target.GetType(); type != null && type != typeof(Object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null || field.IsNotSerialized || field.IsInitOnly)
                    {
                        continue;
                    }
                    object value = field.GetValue(target);
                    if (value == null)
                    {
                        value = Create(field.FieldType);
                        field.SetValue(target, value);
                    }
                    if (value != null && IsSerializableClass(value.GetType()))
                    {
                        Fill(value, depth + 1);
                    }
                }
            }
        }

        private static object Create(Type type)
        {
            if (type.IsArray)
            {
                return Array.CreateInstance(type.GetElementType(), 0);
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Activator.CreateInstance(type);
            }
            return IsSerializableClass(type) ? Activator.CreateInstance(type, true) : null;
        }

        private static bool IsSerializableClass(Type type)
        {
            return type.IsClass && !type.IsAbstract && (type.Attributes & TypeAttributes.Serializable) != 0 && !typeof(Object).IsAssignableFrom(type)
                && !typeof(Delegate).IsAssignableFrom(type) && type.Assembly != typeof(object).Assembly
                && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
        }
    }
}
