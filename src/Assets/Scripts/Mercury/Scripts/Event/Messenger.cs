using System;
using System.Collections.Generic;
using UnityEngine;

namespace Mercury.Event
{
    public abstract class BaseMessage
    {
    }

    // Delivers messages to the handlers subscribed to their type, in order of subscription;
    // a handler that returns true consumes the message.
    public class Messenger : MonoBehaviour
    {
        private class QueuedMessage
        {
            public BaseMessage message;
            public float time;
            public int frame;
        }

        private static Messenger s_instance;

        private readonly Dictionary<Type, List<Func<BaseMessage, bool>>> m_handlers = new Dictionary<Type, List<Func<BaseMessage, bool>>>();
        private List<QueuedMessage> m_queue = new List<QueuedMessage>();

        // The game's messenger; none before the game starts or once it is gone.
        public static Messenger Instance
        {
            get { return s_instance; }
        }

        private void Awake()
        {
            s_instance = this;
        }

        public void Subscribe<T>(Func<BaseMessage, bool> handler) where T : BaseMessage
        {
            List<Func<BaseMessage, bool>> list;
            if (!m_handlers.TryGetValue(typeof(T), out list))
            {
                list = new List<Func<BaseMessage, bool>>();
                m_handlers.Add(typeof(T), list);
            }
            if (!list.Contains(handler))
            {
                list.Add(handler);
            }
        }

        public void Unsubscribe<T>(Func<BaseMessage, bool> handler) where T : BaseMessage
        {
            List<Func<BaseMessage, bool>> list;
            if (m_handlers.TryGetValue(typeof(T), out list))
            {
                list.Remove(handler);
            }
        }

        public void TriggerMessage(BaseMessage message)
        {
            List<Func<BaseMessage, bool>> list;
            if (!m_handlers.TryGetValue(message.GetType(), out list))
            {
                return;
            }
            foreach (Func<BaseMessage, bool> handler in list.ToArray())
            {
                if (list.Contains(handler) && handler(message))
                {
                    return;
                }
            }
        }

        // Delivered on a later frame, once delay seconds of unscaled time have passed.
        public void QueueMessage(BaseMessage message, float delay = 0)
        {
            m_queue.Add(new QueuedMessage { message = message, time = Time.unscaledTime + delay, frame = Time.frameCount });
        }

        private void Update()
        {
            List<QueuedMessage> queue = m_queue;
            m_queue = new List<QueuedMessage>();
            foreach (QueuedMessage queued in queue)
            {
                if (queued.frame < Time.frameCount && queued.time <= Time.unscaledTime)
                {
                    TriggerMessage(queued.message);
                }
                else
                {
                    m_queue.Add(queued);
                }
            }
        }
    }
}
