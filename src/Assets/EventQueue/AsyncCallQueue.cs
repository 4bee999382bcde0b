/*
 * Runs asynchronous work one item at a time, gated by the isRunningAsyncCall flag. QueueAsync
 * starts an observable-returning delegate when idle, or parks it with its parameter, callback and
 * timeout until the gate opens. ProcessNextInQueue reopens the gate and starts the next item,
 * preferring plain actions from TryRunAsync over parked delegates. QueueEvent sends an event to
 * the handlers registered per EventParam type with Subscribe, feeding them into this same queue in
 * registration order.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UniRx;

namespace CustomEventQueue
{
    public class AsyncCallManager : Utilities.MonoBehaviourSingleton<AsyncCallManager>
    {
        [SerializeField]
        private bool isRunningAsyncCall;

        /// <summary>
        /// Handlers are keyed by the short type name, so two EventParam types with the same name in
        /// different namespaces share one list.
        /// </summary>
        Dictionary<string , List<AsyncDelegate>> queueList;

		/// <summary>
		/// These four queues are filled and emptied together, one entry each per parked call, so
		/// they must stay the same length.
		/// </summary>
		Queue<AsyncDelegate> AsyncQueue;
		Queue<EventParam> AsyncParamQueue;
		Queue<Action<bool>> CompleteCallbackQueue;
		Queue<int> TimeOutQueue;
        Queue<System.Action> ActionQueue; //Run action instantly if there is no queue. queue otherwise

		void Awake(){
            _instance = this;
            isRunningAsyncCall = false;
            DontDestroyOnLoad(this.gameObject);

            queueList = new Dictionary<string, List<AsyncDelegate>>();

			AsyncQueue = new Queue<AsyncDelegate>();
			AsyncParamQueue = new Queue<EventParam>();
			CompleteCallbackQueue = new Queue<Action<bool>>();
			TimeOutQueue = new Queue<int>();

            ActionQueue = new Queue<System.Action>();
		}

        public void QueueAsync(AsyncDelegate func, EventParam e = null, Action<bool> completeCallback = null, int timeoutSeconds = 10){
            if (isRunningAsyncCall){
                Debug.Log("<color=cyan>Async call is on process queueing</color>");
				AsyncQueue.Enqueue(func);
				AsyncParamQueue.Enqueue(e);
				CompleteCallbackQueue.Enqueue(completeCallback);
                TimeOutQueue.Enqueue(timeoutSeconds);
            }
            else {
                isRunningAsyncCall = true;
                Debug.Log("<color=cyan>Calling async call</color>");
                // Timeout fails the call after timeoutSeconds (10 gives a 10-second span). Either
                // way the next item starts before completeCallback runs, which gets false on error
                // and true when a value arrives.
                func(e).Timeout(new TimeSpan(0,0,timeoutSeconds)).CatchIgnore(
                    (Exception exception) =>
                    {
                        Debug.LogException(exception);
                        ProcessNextInQueue();
                        if (completeCallback != null)
                        {
                            completeCallback(false);
                        }
                    }
                )
					.Subscribe((UniRx.Unit unit) => {
						Debug.Log("<color=cyan>Next Queue</color>");
						ProcessNextInQueue();
						if (completeCallback != null)
						{
							completeCallback(true);
						}
					});
            }
        }

        public void Subscribe<T>(AsyncDelegate asyncOp) where T : EventParam
        {
            var eventName = typeof(T).Name;

            if (!queueList.ContainsKey(eventName))
            {
                queueList.Add(eventName,new List<AsyncDelegate>());
            }

            // Adding the same delegate twice makes it run twice per event.
            queueList[eventName].Add(asyncOp);
        }

        public void Unsubscribe<T>(AsyncDelegate asyncOp) where T : EventParam{
            var eventName = typeof(T).Name;

            if (!queueList.ContainsKey(eventName))
            {
                return;
            }

            // List.Remove drops only the first matching entry.
            queueList[eventName].Remove(asyncOp);
        }

        public void ClearQueue<T>(){
            var eventName = typeof(T).Name;
            if (!queueList.ContainsKey(eventName))
            {
                return;
            }

            // Only the registrations are dropped; calls already parked in the queues still run.
            queueList.Remove(eventName);
        }

		public void QueueEvent<T>(T customEvent, Action OnQueueCompleted = null, int timeoutSecondsPerAsyncCall = 10) where T : EventParam
		{
			var eventName = typeof(T).Name;

			if (queueList.ContainsKey(eventName) && queueList[eventName].Count > 0)
			{
				var queues = queueList[eventName];
				// Every handler but the last is queued without a callback. With three handlers,
				// the first two get null and the third gets the wrapper below, so OnQueueCompleted
				// fires once after the final handler, whether or not it succeeded. With no
				// handlers, nothing runs and OnQueueCompleted is never called.
				for (int i = 0; i < queues.Count - 1; i++)
				{
					QueueAsync(queues[i], customEvent,null, timeoutSecondsPerAsyncCall);
				}

				QueueAsync(queues[queues.Count - 1], customEvent, delegate (bool succeeded)
				{
					if (OnQueueCompleted != null)
					{
						OnQueueCompleted();
					}
					Debug.Log("<color=orange>" + eventName + " Event Queue Finished</color>");
				},timeoutSecondsPerAsyncCall);

			}
		}

        void ProcessNextInQueue()
        {
            isRunningAsyncCall = false;
            if (ActionQueue.Count != 0){
                this.TryRunAsync(ActionQueue.Dequeue());
                return;
            }
			if (AsyncQueue.Count != 0)
			{
				QueueAsync(AsyncQueue.Dequeue(), AsyncParamQueue.Dequeue(), CompleteCallbackQueue.Dequeue(), TimeOutQueue.Dequeue());
			}
        }

        public void TryRunAsync(System.Action postAction)
        {
            if (isRunningAsyncCall)
            {
                ActionQueue.Enqueue(postAction);
            }
            else
            {
                isRunningAsyncCall = true;
                postAction();
            }
        }

        /// <summary>
        /// An action started through TryRunAsync must call this when done; until then
        /// isRunningAsyncCall stays true and queued work waits.
        /// </summary>
        public void ReleaseAsyncFocus(){
			ProcessNextInQueue();
        }

        class QueueItem<T>{

        }
    }

	public class EventParam
	{

    }

	public class StringParam : EventParam {
        public string param;
    }
}
