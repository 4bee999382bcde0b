/*
 * Shows a looping drag hint. SetTarget places the prompt at the source and the drop surrogate at
 * the destination, aims a stepped arrow at it, binds both surrogates, and loops a tween that moves
 * the Finger child and grows the arrow. ClearTarget unbinds the surrogates, resets the finger and
 * releases the tween.
 */
using DaikonForge.Tween;
using Mercury;
using Mercury.StatSystem;
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class DragPrompt : MonoBehaviour
{
	public UIDragSurrogate dragSurrogate;
	public UIDropSurrogate dropSurrogate;

	public RectTransform arrow;
	public float arrowStepSize;
	public Animator animator;

	private TweenGroup m_tween;

	public void SetTarget(Component dragSource, Component dropTarget, Vector2 srcPos, Vector2 dstPos)
	{
		transform.position = srcPos;
		dropSurrogate.transform.position = dstPos;

		// The gap is scaled by 100 for the arrow, so a gap of (3, 4) gives a length of 500.
		Vector2 diff = (dstPos - srcPos) * 100f;
		float length = diff.magnitude;

		if (arrowStepSize > 0f)
		{
			// The length is rounded down to whole steps, so 500 with a step of 64 becomes 448.
			length = Mathf.Floor(length / arrowStepSize) * arrowStepSize;
		}

		arrow.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, length);
		arrow.rotation = Quaternion.Euler(new Vector3(0, 0, Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg));

		dragSurrogate.SetTarget(dragSource);
		dropSurrogate.SetTarget(dropTarget);

		animator.SetTrigger("reset");

		Transform finger = transform.Find("Finger");
		// Auto cleanup is off so that ClearTarget can release the group. Updating independently of
		// time scale keeps it moving while the tutorials stop game time.
		m_tween = TweenGroup.Obtain().SetMode(TweenGroupMode.Concurrent).SetLoopType(TweenLoopType.Loop).SetAutoCleanup(false);

		m_tween.AppendTween
		(
			finger.TweenPosition().SetStartValue(srcPos).SetEndValue(dstPos).SetDuration(1).SetLoopType(TweenLoopType.Loop).SetAutoCleanup(true),
			Tween<float>.Obtain().SetStartValue(0).SetEndValue(length).SetDuration(1).SetLoopType(TweenLoopType.Loop).SetAutoCleanup(true).OnExecute
			(
				delegate (float currentValue)
				{
					arrow.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, currentValue);
				}
			)
		);

		m_tween.SetUpdateType(TweenUpdateType.TimeScaleIndependent).Play();
	}

	public void ClearTarget()
	{
		dragSurrogate.ClearTarget();
		dropSurrogate.ClearTarget();

		Transform finger = transform.Find("Finger");
		finger.localPosition = Vector3.zero;

		animator.ResetTrigger("reset");
		animator.SetTrigger("clear");

		if (m_tween != null)
		{
			m_tween.Release();
			m_tween = null;
		}
	}
}
