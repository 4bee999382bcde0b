using Mercury;
using Mercury.Helper;
using Mercury.StatSystem;
using Mercury.Event;
using UnityEngine;

public class UniRxTestEvent : CustomEventQueue.EventParam
{
	public UniRxTestEvent ()
	{
	}
}
