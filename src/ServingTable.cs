using Mercury.Event;
using Mercury.Sprite2D;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Sends its message when pressed (a button's onClick calls Send).
public class MessageSender : MonoBehaviour
{
	public BaseMessage messageToSend;

	public void Send()
	{
		Messenger.Instance.TriggerMessage(messageToSend);
	}
}

// The stall's table: an ingredient slot (a child named after the ingredient's slot) for each ingredient
// of the stage's food, the plate of that food, and the clear button.
public class ServingTable : MonoBehaviour
{
	public static ServingTable Instance { get; private set; }

	public Transform slotsParent;
	public Transform plateHolder;
	public GameObject clearBtn;

	private GameObject m_plate;

	public GameObject ServingPlate
	{
		get { return m_plate; }
	}

	private void Awake()
	{
		Instance = this;
	}

	private void OnEnable()
	{
		Messenger.Instance.Subscribe<SetServingTableMessage>(HandleSetServingTable);
	}

	private void OnDisable()
	{
		if (Messenger.Instance != null)
		{
			Messenger.Instance.Unsubscribe<SetServingTableMessage>(HandleSetServingTable);
		}
	}

	private bool HandleSetServingTable(BaseMessage message)
	{
		OrderTemplate template = ((SetServingTableMessage)message).orderTemplate;

		for (int i = 0; i < slotsParent.childCount; i++)
		{
			slotsParent.GetChild(i).gameObject.SetActive(false);
		}
		foreach (IIngredientSlot slot in template.IngredientSlots)
		{
			foreach (IIngredient ingredient in slot.ValidIngredients)
			{
				Ingredient ingd = (Ingredient)ingredient;
				Transform slotTransform = slotsParent.Find(ingd.SlotName);
				PutIngredientMessage msg = PutIngredientMessage.Obtain();
				msg.ingredientId = ingd.Id;
				slotTransform.GetComponent<MessageSender>().messageToSend = msg;
				slotTransform.GetComponent<Image>().sprite = ingd.ContainerImage;
				slotTransform.gameObject.SetActive(true);
			}
		}

		clearBtn.GetComponent<SendMessageOnDrop>().messageToSend = ClearIngredientMessage.Instance;

		if (m_plate != null)
		{
			Destroy(m_plate);
		}
		m_plate = Instantiate(template.Plate, plateHolder);
		return false;
	}

	public MessageSender GetSlotSender(string slotName)
	{
		return slotsParent.Find(slotName).GetComponent<MessageSender>();
	}

	public Vector3 GetSlotPosition(string slotName)
	{
		return slotsParent.Find(slotName).localPosition;
	}

	public Vector2 GetClearButtonPosition()
	{
		return clearBtn.GetComponent<RectTransform>().anchoredPosition;
	}
}

namespace Mercury.Sprite2D
{
	// The plate the player fills and drags to a customer or to the clear button.
	public class ServingPlate : MonoBehaviour
	{
		public Vector3 dragOffset;
	}

	// On a customer: the plate dropped here is submitted to that customer.
	public class OrderReceiver : MonoBehaviour, IDropHandler
	{
		public void OnDrop(PointerEventData eventData)
		{
			if (eventData.pointerDrag != null && eventData.pointerDrag.GetComponent<ServingPlate>() != null)
			{
				SubmitOrderMessage msg = SubmitOrderMessage.Obtain();
				msg.targetToServe = GetComponent<CustomerBehavior>();
				Messenger.Instance.TriggerMessage(msg);
			}
		}
	}

	// Sends its message when the plate is dropped on it.
	public class SendMessageOnDrop : MessageSender, IDropHandler
	{
		public void OnDrop(PointerEventData eventData)
		{
			if (eventData.pointerDrag != null && eventData.pointerDrag.GetComponent<ServingPlate>() != null)
			{
				Send();
			}
		}
	}
}
