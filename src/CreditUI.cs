/*
 * A credits dialog that scrolls its ScrollRect from top to bottom with a tween. It lets the player
 * drag the list by forwarding drag events from a GraphicNotifier added to the viewport. Opening
 * starts the scroll at the top. A drag stops the tween and hands control to the ScrollRect, and
 * releasing restarts the tween from the current position.
 */
using DaikonForge.Tween;
using Mercury;
using Mercury.Event;
using Mercury.Helper;
using Mercury.StatSystem;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CreditUI : UIDialogWindow
{
	public ScrollRect scrollRect;
	public float duration;

	private TweenBase m_tween;

	public override void OnAwake()
	{
		base.OnAwake();
		
		// The notifier is added once in OnAwake, so its three handlers stay attached for the
		// window's lifetime.
		GraphicNotifier notifier = scrollRect.viewport.gameObject.AddComponent<GraphicNotifier>();
		notifier.onDrag += OnDrag;
		notifier.onBeginDrag += OnBeginDrag;
		notifier.onEndDrag += OnEndDrag;
	}
	
	private void OnEnable()
	{
		UIEvent.OpenCreditE += OnMessageReceived;
	}

	private void OnDisable()
	{
		UIEvent.OpenCreditE -= OnMessageReceived;
	}

	private void OnDrag(Graphic graphic, PointerEventData data)
	{
		scrollRect.OnDrag(data);
	}

	private void OnBeginDrag(Graphic graphic, PointerEventData data)
	{
		StopTween();
		scrollRect.OnBeginDrag(data);
	}

	private void OnEndDrag(Graphic graphic, PointerEventData data)
	{
		StartTween(scrollRect.verticalNormalizedPosition);
		scrollRect.OnEndDrag(data);
	}

	protected override void OnMessageReceived()
	{
		base.OnMessageReceived();

		StartTween(1);
	}

	public override void Deactivate()
	{
		base.Deactivate();
	}
	
	protected override void HandleBackButton()
	{
		Deactivate();
	}

	private void StartTween(float value)
	{
		StopTween();

		// The duration scales with the distance left. Starting at 0.4 with duration 20 takes 8
		// seconds, so the speed matches a full scroll from 1.
		m_tween = Tween<float>.Obtain().SetStartValue(value).SetEndValue(0).SetDuration(Mathf.Abs(value * duration)).SetAutoCleanup(true).OnExecute
		(
			delegate(float currentValue)
			{
				scrollRect.verticalNormalizedPosition = currentValue;
			}
		).OnCompleted
		(
			delegate (TweenBase tween)
			{
				m_tween = null;
			}
		).Play();
	}

	private void StopTween()
	{
		if (m_tween != null)
		{
			m_tween.Stop();
			m_tween = null;
		}
	}
}
