// Stands in for DaikonForge Tween's easing functions (DaikonForge.Tween.Easing).
using System;

namespace DaikonForge.Tween.Easing
{
    public static class TweenEasingFunctions
    {
        public static float EaseOutExpo(float time)
        {
            return time >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * time);
        }
    }
}
