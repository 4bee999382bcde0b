/*
 * A tutorial step that stops game time at once and prompts a drag from the serving plate to the
 * OrderReceiver of the customer held in m_param, aimed at the customer's collider centre. When
 * that customer raises onServed, the prompt is cleared, time resumes, and End runs one second
 * later. _End hides the tutorial objects and releases the pause if it is still held.
 */
using DaikonForge.Tween;
using Mercury;
using Mercury.Event;
using Mercury.Helper;
using Mercury.StatSystem;
using Mercury.Sprite2D;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class ServeOrderTutorial : AbstractTutorial
{
	private BaseModifier m_pauseHandle;
	private CustomerBehavior m_customer;
	private OrderReceiver m_orderReceiver;
	private ServingPlate m_plate;

	private DragPrompt m_dragPrompt;

	private DragPrompt _DragPromptComponent
	{
		get
		{
			if (m_dragPrompt == null)
			{
				m_dragPrompt = _DragPrompt.GetComponent<DragPrompt>();
			}

			return m_dragPrompt;
		}
	}

	protected override void _Start()
	{
		_Blocker.SetActive(true);
		m_pauseHandle = TimeManager.ForceStop(true);
		// m_param must hold a CustomerBehavior, as PutIngredientTutorial leaves it in its _End.
		m_customer = m_param as CustomerBehavior;
		m_orderReceiver = m_customer.GetComponent<OrderReceiver>();

		GameObject plateGo = ServingTable.Instance.ServingPlate;
		m_plate = plateGo.GetComponent<ServingPlate>();

		_DragPrompt.SetActive(true);

		Vector3 src = plateGo.transform.position - m_plate.dragOffset;
		Vector3 dst = m_customer.transform.position + (Vector3) m_customer.collider.offset;
		_DragPromptComponent.SetTarget(m_plate, m_orderReceiver, src, dst);

		_Label.SetActive(true);

		Text text = _Label.GetComponentInChildren<Text>();
		text.text = Localization.Get("tutorial.serve");

		// Serving this customer finishes the step; the pause is released here so that _End finds
		// nothing left to remove.
		m_customer.onServed += customer => {
			_DragPromptComponent.ClearTarget();

			TimeManager.Remove(m_pauseHandle);
			m_pauseHandle = null;

			CoroutineManager.WaitAndDo(1f, End);
		};
	}

	protected override void _End()
	{
		_Blocker.SetActive(false);
		_DragPrompt.SetActive(false);
		_Label.SetActive(false);

		if (m_pauseHandle != null)
		{
			TimeManager.Remove(m_pauseHandle);
			m_pauseHandle = null;
		}

		AudioController.Play("sfx_ui_magical_2");
	}
}
