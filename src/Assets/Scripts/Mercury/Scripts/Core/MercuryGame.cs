using System;
using System.Collections;
using Mercury.Event;
using UnityEngine;

namespace Mercury
{
    public static class SceneConstName
    {
        public const string MainMenu = "MainMenu";
        public const string Gameplay = "Gameplay";
    }

    // The game's root: it lives across scenes, changes them and ticks the active game mode.
    public abstract class MercuryGame : MonoBehaviour
    {
        public static MercuryGame Instance { get; private set; }

        public IGameMode ActiveGameMode { get; protected set; }

        public event Action<float> onGameUpdate;
        public event Action<int> onSceneChanged;

        protected virtual void Awake()
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
            gameObject.AddComponent<Messenger>();
        }

        protected virtual void Update()
        {
            if (onGameUpdate != null)
            {
                onGameUpdate(Time.deltaTime);
            }
        }

        public void ChangeScene(string sceneName, Func<object[], IEnumerator> callback, params object[] parameter)
        {
            StartCoroutine(ChangeSceneCo(sceneName, callback, parameter));
        }

        // Unity calls it once the level has loaded (the load ends with the frame), before the new scene's objects start.
        private void OnLevelWasLoaded(int level)
        {
            if (onSceneChanged != null)
            {
                onSceneChanged(level);
            }
        }

        private IEnumerator ChangeSceneCo(string sceneName, Func<object[], IEnumerator> callback, object[] parameter)
        {
            Application.LoadLevel(sceneName);

            // Let the new scene's objects start first.
            yield return null;
            if (callback != null)
            {
                yield return StartCoroutine(callback(parameter));
            }
        }
    }
}
