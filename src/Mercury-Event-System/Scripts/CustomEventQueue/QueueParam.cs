using CustomEventQueue;
using UnityEngine;

namespace CustomEventQueue
{
    public class QueueParam : EventParam
    {
        public QueueParam(System.Action onCompleteCallback)
        {
            OncompleteCallback = onCompleteCallback;
        }

        public System.Action OncompleteCallback { get; private set; }
    }
}
