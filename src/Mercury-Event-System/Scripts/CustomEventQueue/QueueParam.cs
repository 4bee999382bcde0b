/*
 * An event parameter holding a completion callback, which is set once by the constructor and is
 * read-only afterwards.
 */
using CustomEventQueue;
using UnityEngine;

namespace CustomEventQueue
{
    public class QueueParam : EventParam
    {
        public QueueParam(System.Action onCompleteCallback)
        {
            OnCompleteCallback = onCompleteCallback;
        }

        public System.Action OnCompleteCallback { get; private set; }
    }
}
