using System;
using System.Collections;
using System.Collections.Generic;
using Mercury.StatSystem;
using UnityEngine;

namespace Mercury.StatSystem
{
    // A change to a value that holds until it is removed.
    public class BaseModifier
    {
        public readonly float multiplier;

        public BaseModifier(float multiplier)
        {
            this.multiplier = multiplier;
        }
    }
}

namespace Mercury.Helper
{
    // Game time runs at the product of the modifiers in force.
    public static class TimeManager
    {
        private static readonly List<BaseModifier> s_modifiers = new List<BaseModifier>();

        public static BaseModifier ForceStop(bool stop)
        {
            BaseModifier modifier = new BaseModifier(stop ? 0f : 1f);
            s_modifiers.Add(modifier);
            Apply();
            return modifier;
        }

        public static void Remove(BaseModifier modifier)
        {
            s_modifiers.Remove(modifier);
            Apply();
        }

        public static void Reset()
        {
            s_modifiers.Clear();
            Apply();
        }

        private static void Apply()
        {
            float scale = 1f;
            foreach (BaseModifier modifier in s_modifiers)
            {
                scale *= modifier.multiplier;
            }
            Time.timeScale = scale;
        }
    }

    public class CoroutineManager : MonoBehaviour
    {
        private static CoroutineManager s_instance;

        // Calls action after seconds of game time.
        public static void WaitAndDo(float seconds, Action action)
        {
            if (s_instance == null)
            {
                GameObject go = new GameObject("CoroutineManager");
                DontDestroyOnLoad(go);
                s_instance = go.AddComponent<CoroutineManager>();
            }
            s_instance.StartCoroutine(WaitAndDoCo(seconds, action));
        }

        private static IEnumerator WaitAndDoCo(float seconds, Action action)
        {
            yield return new WaitForSeconds(seconds);
            action();
        }
    }

    // Sets an orthographic camera's size so that the design width or height fills the screen.
    public class CameraFitter2D : MonoBehaviour
    {
        public enum StretchMode { FitWidth, FitHeight }

        public StretchMode stretchMode;
        public float width = 720;
        public float height = 1280;
        public float pixelsPerUnit = 100;

        public void Fit()
        {
            Camera cam = GetComponent<Camera>();
            float aspect = (float)Screen.width / Screen.height;
            float visibleHeight = stretchMode == StretchMode.FitWidth ? width / aspect : height;
            cam.orthographicSize = visibleHeight / pixelsPerUnit / 2f;
        }
    }
}
