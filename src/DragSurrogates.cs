using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Stands over the object that a prompt asks the player to drag.
public class UIDragSurrogate : MonoBehaviour
{
	public Component Target { get; private set; }

	public void SetTarget(Component target)
	{
		Target = target;
	}

	public void ClearTarget()
	{
		Target = null;
	}
}

// Stands over the object that a prompt asks the player to drop on: a drop here is a drop of the
// dragged object (or of the drag surrogate's target) on that object.
public class UIDropSurrogate : MonoBehaviour, IDropHandler
{
	private Component m_target;

	public event Action<PointerEventData> onDrop;

	public void SetTarget(Component target)
	{
		m_target = target;
	}

	public void ClearTarget()
	{
		m_target = null;
	}

	public void OnDrop(PointerEventData eventData)
	{
		if (m_target == null)
		{
			return;
		}
		UIDragSurrogate drag = eventData.pointerDrag != null ? eventData.pointerDrag.GetComponent<UIDragSurrogate>() : null;
		if (drag != null && drag.Target != null)
		{
			eventData.pointerDrag = drag.Target.gameObject;
		}
		IDropHandler handler = m_target as IDropHandler;
		if (handler != null)
		{
			handler.OnDrop(eventData);
		}
		if (onDrop != null)
		{
			onDrop(eventData);
		}
	}
}

// Tells of the drags on its graphic.
public class GraphicNotifier : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	public event Action<Graphic, PointerEventData> onBeginDrag;
	public event Action<Graphic, PointerEventData> onDrag;
	public event Action<Graphic, PointerEventData> onEndDrag;

	public void OnBeginDrag(PointerEventData eventData)
	{
		if (onBeginDrag != null) onBeginDrag(GetComponent<Graphic>(), eventData);
	}

	public void OnDrag(PointerEventData eventData)
	{
		if (onDrag != null) onDrag(GetComponent<Graphic>(), eventData);
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		if (onEndDrag != null) onEndDrag(GetComponent<Graphic>(), eventData);
	}
}
