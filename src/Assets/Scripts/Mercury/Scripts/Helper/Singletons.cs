using UnityEngine;

namespace Mercury.Helper
{
    internal static class SingletonLookup
    {
        // The instance of T in the scene, else a new one on an object of its own.
        public static T FindOrCreate<T>(HideFlags hideFlags) where T : MonoBehaviour
        {
            T instance = Object.FindObjectOfType<T>();
            if (instance == null)
            {
                GameObject go = new GameObject(typeof(T).Name);
                go.hideFlags = hideFlags;
                instance = go.AddComponent<T>();
            }
            return instance;
        }
    }

    // One instance of T, found in the scene or made on first use, not shown in the hierarchy.
    public class HiddenSingleton<T> : MonoBehaviour where T : HiddenSingleton<T>
    {
        private static T s_instance;

        protected static T Instance
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = SingletonLookup.FindOrCreate<T>(HideFlags.HideInHierarchy);
                }
                return s_instance;
            }
        }
    }

    // One instance of T, found in the scene or made on first use.
    public class SingletonComponent<T> : MonoBehaviour where T : SingletonComponent<T>
    {
        private static T s_instance;

        protected static T _Instance
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = SingletonLookup.FindOrCreate<T>(HideFlags.None);
                }
                return s_instance;
            }
        }
    }
}
