/*
 * A tutorial step that waits for the next queued customer and then, for each filled slot of that
 * customer's order in turn, stops game time and shows a tap prompt at that slot. HandleInput
 * forwards the tap to the slot's sender, resumes time and moves to the next slot one second later.
 * When no filled slot remains, End runs, and _End leaves the customer in m_param.
 */
using Mercury;
using Mercury.Event;
using Mercury.Helper;
using Mercury.StatSystem;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class PutIngredientTutorial : AbstractTutorial
{
	private CustomerManager m_manager;

	private BaseModifier m_pauseHandle;
	private CustomerBehavior m_customer;
	private IOrder m_order;
	private MessageSender m_sender;
	/// <summary>
	/// This is the next order slot to check. It is advanced past every slot scanned, so each slot
	/// is prompted at most once.
	/// </summary>
	private int m_idx;

	public PutIngredientTutorial(CustomerManager manager)
	{
		m_manager = manager;
	}

	private void HandleInput()
	{
		// The sender is dropped after one Send, so each prompt forwards at most one tap.
		m_sender.Send();
		m_sender = null;

		Button btn = _TapPrompt.GetComponent<Button>();
		btn.onClick.RemoveListener(HandleInput);

		Animator animator = _TapPrompt.GetComponent<Animator>();
		animator.ResetTrigger("reset");
		animator.SetTrigger("clear");

		TimeManager.Remove(m_pauseHandle);
		m_pauseHandle = null;

		CoroutineManager.WaitAndDo(1f, PromptInput);
	}

	private void PromptInput(Ingredient ingd)
	{
		m_pauseHandle = TimeManager.ForceStop(true);
		m_sender = ServingTable.Instance.GetSlotSender(ingd.SlotName);

		_TapPrompt.SetActive(true);
		_TapPrompt.transform.localPosition = ServingTable.Instance.GetSlotPosition(ingd.SlotName);

		Button btn = _TapPrompt.GetComponent<Button>();
		btn.onClick.AddListener(HandleInput);

		Animator animator = _TapPrompt.GetComponent<Animator>();
		animator.SetTrigger("reset");
	}

	private void PromptInput()
	{
		// The order is read once, on the first call after the customer is queued.
		if (m_order == null)
		{
			m_order = m_customer.Order;
		}

		while (m_idx < m_order.IngredientSlots.Length)
		{
			IIngredientSlot slot = m_order.IngredientSlots[m_idx++];

			// Empty slots are skipped. With only slots 0 and 2 filled, the player is prompted for
			// slot 0, then slot 2, and then End runs.
			if (slot.Content.Count > 0)
			{
				Ingredient ingd = slot.Content[0] as Ingredient;
				PromptInput(ingd);

				return;
			}
		}

		End();
	}

	private void OnQueue(CustomerBehavior cb)
	{
		m_manager.onQueue -= OnQueue;
		m_customer = cb;

		CoroutineManager.WaitAndDo(1f, PromptInput);
	}

	protected override void _Start()
	{
		_Blocker.SetActive(true);
		_Label.SetActive(true);

		Text text = _Label.GetComponentInChildren<Text>();
		text.text = Localization.Get("tutorial.tap_ingredient");

		m_idx = 0;

		m_manager.onQueue += OnQueue;
	}

	protected override void _End()
	{
		_Blocker.SetActive(false);
		m_manager.onQueue -= OnQueue;

		Button btn = _TapPrompt.GetComponent<Button>();
		// Removing the listener again covers ending while a prompt is still shown.
		btn.onClick.RemoveListener(HandleInput);

		_TapPrompt.SetActive(false);
		_Label.SetActive(false);

		if (m_pauseHandle != null)
		{
			TimeManager.Remove(m_pauseHandle);
			m_pauseHandle = null;
		}

		// ServeOrderTutorial's _Start reads m_param as its CustomerBehavior.
		m_param = m_customer;
	}
}
