// Stands in for RSG Promise (C-Sharp-Promise): a non-generic promise that settles once.
using System;

namespace RSG
{
    public interface IPromise
    {
    }

    public class Promise : IPromise
    {
        bool resolved;

        public void Resolve()
        {
            if (resolved) throw new InvalidOperationException("The promise is already resolved");
            resolved = true;
        }
    }
}
