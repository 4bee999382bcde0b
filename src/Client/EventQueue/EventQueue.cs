/*
 * Event parameter types for the custom queue. Two of them carry a success flag, and the rest carry
 * no data and mark that the event happened.
 */
using CustomEventQueue;

namespace CustomEventQueue
{
    public class AutoLoginEventQueue : EventParam
    {
        public bool success;
    }

    public class InitCompleteQueue : EventParam
    {
    }

    public class OnLoggedInQueue : EventParam
    {
        public bool success;
    }

    public class OnLoggedOutQueue : EventParam
    {
    }

    public class OnEnterWorldMapQueue : EventParam
    {
    }

    public class AutoLoginFailedEvent : EventParam
    {
    }
}
