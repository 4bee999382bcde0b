using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace Mercury.Util
{
    public static class ResourceManager
    {
        public static T Load<T>(string path) where T : UnityEngine.Object
        {
            return Resources.Load<T>(path);
        }

        // One sprite of an atlas, by its name.
        public static Sprite LoadSpriteSlice(string atlas, string name)
        {
            return Resources.Load<Sprite>(atlas + "/" + name);
        }

        // Bundles are not read by the stand-in engine: a stage names one only where it ships it.
        public static void LoadAssetsFromBundle(string path, params Type[] types)
        {
            Debug.LogWarning("Asset bundle not loaded: " + path);
        }
    }

    public static class TimeUtil
    {
        public static double CurrentUnix
        {
            get { return (DateTime.UtcNow - DateTime.UnixEpoch).TotalSeconds; }
        }
    }

    public class UniqueNumbersRandomizer
    {
        // count numbers from [min, max); all different unless allowRepeat.
        public List<int> GetRandoms(int count, int min, int max, bool allowRepeat)
        {
            List<int> pool = new List<int>();
            for (int i = min; i < max; i++)
            {
                pool.Add(i);
            }
            List<int> result = new List<int>();
            while (result.Count < count && pool.Count > 0)
            {
                int idx = UnityEngine.Random.Range(0, pool.Count);
                result.Add(pool[idx]);
                if (!allowRepeat)
                {
                    pool.RemoveAt(idx);
                }
            }
            return result;
        }
    }
}

namespace Mercury.Util.Storage
{
    // Files kept under the application's persistent data folder.
    public static class Storage
    {
        public static string BuildPath(string folder, string name)
        {
            return Path.Combine(folder, name);
        }

        public static void Write(byte[] bytes, string name)
        {
            File.WriteAllBytes(BuildPath(Application.persistentDataPath, name), bytes);
        }

        public static void Serialize<T>(string key, T value)
        {
            File.WriteAllText(BuildPath(Application.persistentDataPath, key + ".json"), JsonSerializer.Serialize(value));
        }

        public static T Deserialize<T>(string key, T defaultValue)
        {
            string path = BuildPath(Application.persistentDataPath, key + ".json");
            return File.Exists(path) ? JsonSerializer.Deserialize<T>(File.ReadAllText(path)) : defaultValue;
        }
    }
}

namespace Mercury.UI
{
    // Values that the game publishes for its views to show.
    public static class UIContext
    {
        private static readonly Dictionary<string, object> s_values = new Dictionary<string, object>();

        public static void Store(string key, object value, bool force = false)
        {
            s_values[key] = value;
        }

        public static void Remove(string key)
        {
            s_values.Remove(key);
        }

        public static object Get(string key)
        {
            object value;
            s_values.TryGetValue(key, out value);
            return value;
        }
    }
}
