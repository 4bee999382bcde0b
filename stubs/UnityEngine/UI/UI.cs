// Stand-in for Unity's UI components (UnityEngine.UI): Graphic, Text, Image, Button, Toggle, ScrollRect, LayoutElement, CanvasScaler; nothing is drawn.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    [RequireComponent(typeof(RectTransform))]
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData) { onClick.Invoke(); }
    }

    public class Toggle : Selectable
    {
        public bool isOn = true;
    }

    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public RectTransform viewport;
        public float verticalNormalizedPosition;

        public void OnBeginDrag(PointerEventData eventData) { }

        // The content follows the pointer: a drag up by the viewport's height scrolls from the top to the bottom.
        public void OnDrag(PointerEventData eventData)
        {
            verticalNormalizedPosition = Mathf.Clamp01(verticalNormalizedPosition - eventData.delta.y / viewport.rect.height);
        }

        public void OnEndDrag(PointerEventData eventData) { }
    }

    [RequireComponent(typeof(RectTransform))]
    public class LayoutElement : MonoBehaviour
    {
        public float minHeight = -1;
    }

    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : MonoBehaviour
    {
        public float matchWidthOrHeight;
    }
}
