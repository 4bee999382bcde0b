// Stand-in for Unity's Application, Time, Screen and Input, with their enums (RuntimePlatform, SystemLanguage, ScreenOrientation, KeyCode).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static int loadedLevel { get; internal set; }

        public static string loadedLevelName { get; internal set; } = "";

        // Destroys the objects not kept by DontDestroyOnLoad, runs the setup the host registered for the scene, then sends OnLevelWasLoaded.
        public static void LoadLevel(string name) { EngineLoop.LoadLevel(-1, name); }

        public static void LoadLevel(int index) { EngineLoop.LoadLevel(index, null); }

        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxEditor; } }

        public static string bundleIdentifier { get { return "com.fentaza.cookingblitz"; } }

        // Settable here so that the host or a test can play in another language.
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        // The folder named by UNITY_PERSISTENT_DATA_PATH, else one under the user's local application data.
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CookingBlitz");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        // Settable here so that a test can play offline.
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static void OpenURL(string url) { EngineLoop.OpenedUrls.Add(url); }

        public static void Quit() { EngineLoop.QuitRequested = true; }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public static class Screen
    {
        public static int width { get; set; } = 720;
        public static int height { get; set; } = 1280;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
    }

    public static class Input
    {
        // True during the one frame step after EngineLoop.PressKey(key).
        public static bool GetKeyDown(KeyCode key) { return EngineLoop.keysDown.Contains(key); }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public enum KeyCode { None = 0, Escape = 27 }

    public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxEditor = 16 }

    public enum SystemLanguage { English = 10, Indonesian = 20, Japanese = 22, Unknown = 42 }

    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }
}
