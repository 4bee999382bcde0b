using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Utilities
{
    public class MonoBehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviourSingleton<T>
    {
        protected static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                return _instance;
            }
        }
    }

    public static class ConnectionCheck
    {
        public static bool IsConnectionAvailable()
        {
            return Application.internetReachability != NetworkReachability.NotReachable;
        }
    }

    // Downloads pictures into images.
    public class ImageDownloader : MonoBehaviour
    {
        private static ImageDownloader s_runner;
        private static readonly Dictionary<string, Sprite> s_cache = new Dictionary<string, Sprite>();

        private static ImageDownloader Runner
        {
            get
            {
                if (s_runner == null)
                {
                    GameObject go = new GameObject("ImageDownloader");
                    DontDestroyOnLoad(go);
                    s_runner = go.AddComponent<ImageDownloader>();
                }
                return s_runner;
            }
        }

        public static Coroutine BatchDownloadImage(Dictionary<Image, string> images, bool useCache, System.Action onComplete = null)
        {
            return Runner.StartCoroutine(BatchDownloadCo(new Dictionary<Image, string>(images), useCache, onComplete));
        }

        public static void StopDownload(Coroutine download)
        {
            Runner.StopCoroutine(download);
        }

        private static IEnumerator BatchDownloadCo(Dictionary<Image, string> images, bool useCache, System.Action onComplete)
        {
            foreach (KeyValuePair<Image, string> pair in images)
            {
                Sprite sprite;
                if (!useCache || !s_cache.TryGetValue(pair.Value, out sprite))
                {
                    using (WWW www = new WWW(pair.Value))
                    {
                        yield return www;
                        if (!string.IsNullOrEmpty(www.error))
                        {
                            continue;
                        }
                        Texture2D texture = www.texture;
                        sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                        s_cache[pair.Value] = sprite;
                    }
                }
                if (pair.Key != null)
                {
                    pair.Key.sprite = sprite;
                }
            }
            if (onComplete != null)
            {
                onComplete();
            }
        }
    }
}
