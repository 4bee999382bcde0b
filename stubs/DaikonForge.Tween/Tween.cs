// Stands in for DaikonForge Tween: tweens and groups that interpolate for real, ticked by UnityEngine.EngineLoop.Stepped.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DaikonForge.Tween
{
    public delegate void TweenCallback(TweenBase sender);
    public delegate void TweenAssignmentCallback<T>(T currentValue);
    public delegate float TweenEasingCallback(float time);

    public enum TweenLoopType { None, Loop }
    public enum TweenUpdateType { Update, TimeScaleIndependent }
    public enum TweenGroupMode { Sequential, Concurrent }

    public abstract class TweenBase
    {
        internal TweenLoopType loopType;
        internal TweenUpdateType updateType;
        internal bool autoCleanup, playing;
        internal int startFrame;
        internal TweenCallback onCompleted;

        // (Re)starts from the beginning.
        internal virtual void Restart() { playing = true; }

        // Starts ticking from the next frame on.
        protected void Launch()
        {
            Restart();
            startFrame = Time.frameCount;
            TweenRunner.Add(this);
        }

        // Moves on by one frame; unscaled time when this tween or its group ignores the time scale. False once ended.
        internal abstract bool Advance(float scaled, float unscaled, bool independent);

        internal void Finish(bool cleanup)
        {
            playing = false;
            if (onCompleted != null) onCompleted(this);
            if (cleanup && autoCleanup) Release();
        }

        public void Stop()
        {
            playing = false;
            TweenRunner.Remove(this);
        }

        public virtual void Release()
        {
            Stop();
            onCompleted = null;
        }
    }

    public class Tween<T> : TweenBase
    {
        static readonly Func<T, T, float, T> lerp = MakeLerp();
        T start, end;
        float duration = 1f, delay, elapsed, delayLeft;
        TweenEasingCallback easing;
        TweenAssignmentCallback<T> assign;

        static Func<T, T, float, T> MakeLerp()
        {
            object f = null;
            if (typeof(T) == typeof(float)) f = (Func<float, float, float, float>)((a, b, t) => a + (b - a) * t);
            if (typeof(T) == typeof(Vector3)) f = (Func<Vector3, Vector3, float, Vector3>)((a, b, t) =>
                new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t));
            return (Func<T, T, float, T>)f;
        }

        public static Tween<T> Obtain()
        {
            if (lerp == null) throw new NotSupportedException("Tween<" + typeof(T).Name + "> cannot interpolate");
            return new Tween<T>();
        }

        public Tween<T> SetStartValue(T value) { start = value; return this; }
        public Tween<T> SetEndValue(T value) { end = value; return this; }
        public Tween<T> SetDuration(float seconds) { duration = seconds; return this; }
        public Tween<T> SetDelay(float seconds) { delay = seconds; return this; }
        public Tween<T> SetAutoCleanup(bool value) { autoCleanup = value; return this; }
        public Tween<T> SetLoopType(TweenLoopType value) { loopType = value; return this; }
        public Tween<T> SetUpdateType(TweenUpdateType value) { updateType = value; return this; }
        public Tween<T> SetEasing(TweenEasingCallback function) { easing = function; return this; }
        public Tween<T> OnExecute(TweenAssignmentCallback<T> callback) { assign = callback; return this; }
        public Tween<T> OnCompleted(TweenCallback callback) { onCompleted = callback; return this; }

        public Tween<T> Play()
        {
            Launch();
            return this;
        }

        internal override void Restart()
        {
            base.Restart();
            elapsed = 0;
            delayLeft = delay;
        }

        internal override bool Advance(float scaled, float unscaled, bool independent)
        {
            float dt = independent || updateType == TweenUpdateType.TimeScaleIndependent ? unscaled : scaled;
            if (delayLeft > 0)
            {
                delayLeft -= dt;
                if (delayLeft > 0) return true;
                dt = -delayLeft;
            }
            elapsed += dt;
            bool done = elapsed >= duration;
            if (done && loopType == TweenLoopType.Loop && duration > 0)
            {
                elapsed %= duration;
                done = false;
            }
            float t = duration > 0 ? Math.Min(elapsed / duration, 1f) : 1f;
            if (assign != null) assign(lerp(start, end, easing != null ? easing(t) : t));
            return !done;
        }

        public override void Release()
        {
            base.Release();
            assign = null;
        }
    }

    public class TweenGroup : TweenBase
    {
        readonly List<TweenBase> tweens = new List<TweenBase>();
        TweenGroupMode mode;
        int index;

        public static TweenGroup Obtain() { return new TweenGroup(); }

        public TweenGroup SetMode(TweenGroupMode value) { mode = value; return this; }
        public TweenGroup SetAutoCleanup(bool value) { autoCleanup = value; return this; }
        public TweenGroup SetLoopType(TweenLoopType value) { loopType = value; return this; }
        public TweenGroup SetUpdateType(TweenUpdateType value) { updateType = value; return this; }
        public TweenGroup OnCompleted(TweenCallback callback) { onCompleted = callback; return this; }
        public TweenGroup AppendTween(params TweenBase[] added) { tweens.AddRange(added); return this; }

        public TweenGroup Play()
        {
            Launch();
            return this;
        }

        internal override void Restart()
        {
            base.Restart();
            index = 0;
            for (int i = 0; i < tweens.Count; i++)
                if (mode == TweenGroupMode.Concurrent || i == 0) tweens[i].Restart();
        }

        internal override bool Advance(float scaled, float unscaled, bool independent)
        {
            independent |= updateType == TweenUpdateType.TimeScaleIndependent;
            bool running = false;
            if (mode == TweenGroupMode.Concurrent)
            {
                foreach (TweenBase t in tweens.ToArray())
                {
                    if (!t.playing) continue;
                    if (t.Advance(scaled, unscaled, independent)) running = true;
                    else t.Finish(false);
                }
            }
            else if (index < tweens.Count)
            {
                TweenBase t = tweens[index];
                running = true;
                if (!t.Advance(scaled, unscaled, independent))
                {
                    t.Finish(false);
                    if (++index < tweens.Count) tweens[index].Restart();
                    else running = false;
                }
            }
            if (running) return true;
            if (loopType != TweenLoopType.Loop || tweens.Count == 0) return false;
            Restart();
            return true;
        }

        public override void Release()
        {
            base.Release();
            foreach (TweenBase t in tweens) t.Release();
            tweens.Clear();
        }
    }

    public static class TweenTransformExtensions
    {
        public static Tween<Vector3> TweenPosition(this Transform transform, bool useLocalPosition = false)
        {
            Vector3 now = useLocalPosition ? transform.localPosition : transform.position;
            return Tween<Vector3>.Obtain().SetStartValue(now).SetEndValue(now).OnExecute(v =>
            {
                if (useLocalPosition) transform.localPosition = v;
                else transform.position = v;
            });
        }

        public static Tween<Vector3> TweenMoveTo(this Transform transform, Vector3 endPosition, bool useLocalPosition = false)
        {
            return transform.TweenPosition(useLocalPosition).SetEndValue(endPosition);
        }
    }

    // Ticks the playing top-level tweens at the end of every frame step after the one they were played in.
    static class TweenRunner
    {
        static readonly List<TweenBase> active = new List<TweenBase>();

        static TweenRunner() { EngineLoop.Stepped += Tick; }

        internal static void Add(TweenBase tween) { if (!active.Contains(tween)) active.Add(tween); }
        internal static void Remove(TweenBase tween) { active.Remove(tween); }

        static void Tick()
        {
            foreach (TweenBase t in active.ToArray())
            {
                if (!t.playing || t.startFrame >= Time.frameCount || t.Advance(Time.deltaTime, Time.unscaledDeltaTime, false)) continue;
                active.Remove(t);
                t.Finish(true);
            }
        }
    }
}
