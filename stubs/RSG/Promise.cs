// Stands in for RSG Promise (C-Sharp-Promise): a non-generic promise that settles once.
using System;
using System.Collections.Generic;

namespace RSG
{
    public interface IPromise
    {
        IPromise Then(Action onResolved);
    }

    public class Promise : IPromise
    {
        bool resolved;
        readonly List<Action> waiting = new List<Action>();

        public void Resolve()
        {
            if (resolved) throw new InvalidOperationException("The promise is already resolved");
            resolved = true;
            foreach (Action a in waiting) a();
            waiting.Clear();
        }

        public IPromise Then(Action onResolved)
        {
            var next = new Promise();
            Action run = () => { onResolved(); next.Resolve(); };
            if (resolved) run();
            else waiting.Add(run);
            return next;
        }
    }
}
