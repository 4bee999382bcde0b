// Stands in for UniRx: the operators the game calls, handed on to System.Reactive; frame-bound parts run on UnityEngine.EngineLoop.
using System;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using System.Reactive.Subjects;
using UnityEngine;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public struct Unit
    {
        public override string ToString() { return "()"; }
    }

    public enum FrameCountType { Update }

    public static class Disposable
    {
        public static readonly IDisposable Empty = System.Reactive.Disposables.Disposable.Empty;
    }

    public static class Observable
    {
        public static IObservable<T> Create<T>(Func<IObserver<T>, IDisposable> subscribe) { return Rx.Create(subscribe); }

        public static IObservable<T> Merge<T>(IEnumerable<IObservable<T>> sources) { return Rx.Merge(sources); }

        // One Unit in the next frame step, then completes.
        public static IObservable<Unit> NextFrame(FrameCountType frameCountType = FrameCountType.Update)
        {
            return Rx.Create<Unit>(o => FrameScheduler.Instance.Schedule(() => { o.OnNext(new Unit()); o.OnCompleted(); }));
        }

        public static IObservable<TResult> SelectMany<TSource, TCollection, TResult>(this IObservable<TSource> source,
            Func<TSource, IObservable<TCollection>> collectionSelector, Func<TSource, TCollection, TResult> resultSelector)
        {
            return Rx.SelectMany(source, collectionSelector, resultSelector);
        }

        public static IObservable<T> Do<T>(this IObservable<T> source, Action<T> onNext) { return Rx.Do(source, onNext); }

        public static IObservable<T> DoOnCompleted<T>(this IObservable<T> source, Action onCompleted) { return Rx.Do(source, _ => { }, onCompleted); }

        // Counts scaled frame time, as UniRx's main-thread scheduler does.
        public static IObservable<T> Timeout<T>(this IObservable<T> source, TimeSpan dueTime) { return Rx.Timeout(source, dueTime, FrameScheduler.Instance); }

        public static IObservable<T> CatchIgnore<T, TException>(this IObservable<T> source, Action<TException> errorAction) where TException : Exception
        {
            return Rx.Catch(source, (TException ex) => { errorAction(ex); return Rx.Empty<T>(); });
        }
    }

    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) { return global::System.ObservableExtensions.Subscribe(source, onNext); }
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError)
        {
            return global::System.ObservableExtensions.Subscribe(source, onNext, onError);
        }
    }

    public class ScheduledNotifier<T> : IObservable<T>, IProgress<T>
    {
        readonly Subject<T> trigger = new Subject<T>();

        public void Report(T value) { trigger.OnNext(value); }
        public IDisposable Subscribe(IObserver<T> observer) { return trigger.Subscribe(observer); }
    }

    // Runs work on the frame loop, as UniRx's main-thread scheduler does: from the next frame on, once its scaled time is due.
    sealed class FrameScheduler : IScheduler
    {
        internal static readonly FrameScheduler Instance = new FrameScheduler();
        readonly List<Item> items = new List<Item>();

        sealed class Item : IDisposable
        {
            internal float left;
            internal int frame;
            internal bool cancelled;
            internal Func<IDisposable> run;
            internal IDisposable inner;
            public void Dispose() { cancelled = true; if (inner != null) inner.Dispose(); }
        }

        FrameScheduler() { EngineLoop.Stepped += Tick; }

        public DateTimeOffset Now { get { return DateTimeOffset.Now; } }

        public IDisposable Schedule<TState>(TState state, Func<IScheduler, TState, IDisposable> action) { return Schedule(state, TimeSpan.Zero, action); }

        public IDisposable Schedule<TState>(TState state, DateTimeOffset dueTime, Func<IScheduler, TState, IDisposable> action)
        {
            return Schedule(state, dueTime - Now, action);
        }

        public IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<IScheduler, TState, IDisposable> action)
        {
            var item = new Item { left = (float)dueTime.TotalSeconds, frame = Time.frameCount, run = () => action(this, state) };
            items.Add(item);
            return item;
        }

        void Tick()
        {
            foreach (Item item in items.ToArray())
            {
                if (!item.cancelled && item.frame >= Time.frameCount) continue;
                item.left -= Time.deltaTime;
                if (!item.cancelled && item.left > 0) continue;
                items.Remove(item);
                if (!item.cancelled) item.inner = item.run();
            }
        }
    }
}
