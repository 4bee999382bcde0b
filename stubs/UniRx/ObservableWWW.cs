// Stands in for UniRx's ObservableWWW: a UnityEngine.WWW polled once per frame step, as UniRx's coroutine does.
using System;
using System.Collections.Generic;
using UnityEngine;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static class ObservableWWW
    {
        public static IObservable<string> Get(string url, Dictionary<string, string> headers = null, IProgress<float> progress = null)
        {
            return Fetch(url, progress, www => www.text);
        }

        public static IObservable<byte[]> GetAndGetBytes(string url, Dictionary<string, string> headers = null, IProgress<float> progress = null)
        {
            return Fetch(url, progress, www => www.bytes);
        }

        static IObservable<T> Fetch<T>(string url, IProgress<float> progress, Func<WWW, T> result)
        {
            return Rx.Create<T>(observer =>
            {
                var www = new WWW(url);
                Action poll = null;
                poll = () =>
                {
                    if (progress != null) progress.Report(www.progress);
                    if (!www.isDone) return;
                    EngineLoop.Stepped -= poll;
                    string error = www.error;
                    T value = string.IsNullOrEmpty(error) ? result(www) : default(T);
                    www.Dispose();
                    if (!string.IsNullOrEmpty(error)) observer.OnError(new Exception(error + " (" + url + ")"));
                    else { observer.OnNext(value); observer.OnCompleted(); }
                };
                EngineLoop.Stepped += poll;
                return System.Reactive.Disposables.Disposable.Create(() => { EngineLoop.Stepped -= poll; www.Dispose(); });
            });
        }
    }
}
