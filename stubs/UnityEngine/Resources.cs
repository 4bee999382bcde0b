// Stand-in for Unity's Resources, TextAsset, Sprite and Texture2D: text files beside the build, blank sprites, prefabs the host registered.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type type)
        {
            if (EngineLoop.prefabs.TryGetValue(path, out Object prefab))
            {
                if (type.IsInstanceOfType(prefab)) return prefab;
                GameObject go = prefab as GameObject ?? (prefab as Component)?.gameObject;
                return type == typeof(GameObject) ? go : go.GetComponent(type);
            }
            if (type == typeof(Sprite)) return PlaceholderSprite(path);
            return type.IsAssignableFrom(typeof(TextAsset)) ? LoadText(path) : null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            T found = Load<T>(path);
            return found == null ? new T[0] : new[] { found };
        }

        // The file Resources/<path>.json beside the running assembly.
        static TextAsset LoadText(string path)
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            return File.Exists(full) ? new TextAsset(Path.GetFileName(path), File.ReadAllBytes(full)) : null;
        }

        static Sprite PlaceholderSprite(string path)
        {
            if (!sprites.TryGetValue(path, out Sprite s))
                sprites[path] = s = new Sprite { name = path };
            return s;
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] m_bytes;

        internal TextAsset(string name, byte[] bytes) { this.name = name; m_bytes = bytes; }

        public string text { get { return new UTF8Encoding(false).GetString(m_bytes).TrimStart('\uFEFF'); } }
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        public int width { get; }
        public int height { get; }
    }

    public sealed class Sprite : Object
    {
        internal Sprite() { }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { name = texture.name }; }
    }
}
