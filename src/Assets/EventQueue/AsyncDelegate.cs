using System;
using UniRx;

namespace CustomEventQueue
{
    // An asynchronous call: it ends when the observable it returns gives its Unit.
    public delegate IObservable<Unit> AsyncDelegate(EventParam e);
}
