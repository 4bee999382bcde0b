/*
 * A scripted tutorial step that waits for the next queued customer and gives it a fixed order. It
 * puts ingredients through simulated messages, then stops game time and prompts a drag from the
 * serving plate to the clear button. Control runs _Start, OnQueue, ForceSetOrder, PromptInput,
 * OnDrop and then End, with delayed calls between the steps. The pause handle is shared state that
 * OnDrop or _End releases.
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

public class ClearOrderTutorial : AbstractTutorial
{
	private CustomerManager m_manager;

	private BaseModifier m_pauseHandle;
	private CustomerBehavior m_customer;
	private IOrder m_order;

	private DragPrompt m_dragPrompt;

	public ClearOrderTutorial(CustomerManager manager)
	{
		m_manager = manager;
	}

	/// <summary>
	/// This is fetched once from the _DragPrompt object and then cached.
	/// </summary>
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

	private void OnDrop(PointerEventData data)
	{
		// The prompt is cleared and this handler removed 0.1 seconds later, outside the drop event
		// that is currently calling it.
		CoroutineManager.WaitAndDo(0.1f, () => {
			_DragPromptComponent.ClearTarget();
			_DragPromptComponent.dropSurrogate.onDrop -= OnDrop;
		});

		// Game time resumes at once, and End follows one second later.
		TimeManager.Remove(m_pauseHandle);
		m_pauseHandle = null;

		CoroutineManager.WaitAndDo(1f, End);
	}

	private void PromptInput()
	{
		// ForceStop returns a modifier that must go back to TimeManager.Remove to resume time, so
		// it is kept for OnDrop or _End.
		m_pauseHandle = TimeManager.ForceStop(true);

		GameObject plateGo = ServingTable.Instance.ServingPlate;
		ServingPlate plate = plateGo.GetComponent<ServingPlate>();
		SendMessageOnDrop sender = ServingTable.Instance.clearBtn.GetComponent<SendMessageOnDrop>();

		_DragPrompt.SetActive(true);

		// The clear button position is scaled by 0.01, so (250, -400) becomes (2.5, -4).
		// DragPrompt then multiplies the gap by 100 for the arrow length.
		Vector3 src = plateGo.transform.position - plate.dragOffset;
		Vector2 dst = ServingTable.Instance.GetClearButtonPosition() * 0.01f;
		_DragPromptComponent.SetTarget(plate, sender, src, dst);

		_DragPromptComponent.dropSurrogate.onDrop += OnDrop;

		_Label.SetActive(true);

		Text text = _Label.GetComponentInChildren<Text>();
		text.text = Localization.Get("tutorial.clear");
	}

	private void ForceSetOrder()
	{
		m_order = new Order(m_customer.orderTemplate);
		// The order gets the first valid ingredient of slots 0 and 1, while the simulated input
		// below puts those of slots 0 and 2.
		m_order.AddIngredient(m_order.IngredientSlots[0].ValidIngredients[0]);
		m_order.AddIngredient(m_order.IngredientSlots[1].ValidIngredients[0]);

		m_customer.SetOrder(m_order);

		// Simulate user input
		PutIngredientMessage msg = PutIngredientMessage.Obtain();
		msg.ingredientId = m_order.IngredientSlots[0].ValidIngredients[0].Id;
		Messenger.Instance.TriggerMessage(msg);

		msg = PutIngredientMessage.Obtain();
		msg.ingredientId = m_order.IngredientSlots[2].ValidIngredients[0].Id;
		Messenger.Instance.TriggerMessage(msg);

		CoroutineManager.WaitAndDo(1f, PromptInput);
	}

	private void OnQueue(CustomerBehavior cb)
	{
		// Unsubscribing at once means only the first customer queued after _Start drives this
		// tutorial.
		m_manager.onQueue -= OnQueue;
		m_customer = cb;

		CoroutineManager.WaitAndDo(0.1f, ForceSetOrder);
	}

	protected override void _Start()
	{
		_Blocker.SetActive(true);
		m_manager.onQueue += OnQueue;
	}

	protected override void _End()
	{
		_Blocker.SetActive(false);
		// Unsubscribing here also covers ending before any customer was queued.
		m_manager.onQueue -= OnQueue;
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
