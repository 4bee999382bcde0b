using UnityEngine;

namespace Mercury.Helper
{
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
                    s_instance = FindObjectOfType<T>();
                }
                if (s_instance == null)
                {
                    GameObject go = new GameObject(typeof(T).Name);
                    go.hideFlags = HideFlags.HideInHierarchy;
                    s_instance = go.AddComponent<T>();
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
                    s_instance = FindObjectOfType<T>();
                }
                if (s_instance == null)
                {
                    s_instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                return s_instance;
            }
        }
    }
}
