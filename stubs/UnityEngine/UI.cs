// Stand-in for Unity's UnityEngine.UI and UnityEngine.EventSystems API (Text, Image, Button, InputField,
// Slider, ScrollRect, Mask, Canvas, pointer event data and drag handlers): components that keep their values; a
// ScrollRect's content follows a horizontal drag over it.

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        public int pointerId;
        public Vector2 position;
    }

    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }
    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Button : MonoBehaviour { }

    public class InputField : MonoBehaviour
    {
        public string text = "";
    }

    public class Slider : MonoBehaviour
    {
        public float minValue, maxValue = 1f;
        float v;
        public float value { get { return v; } set { v = Mathf.Clamp(value, minValue, maxValue); } }
    }

    public class ScrollRect : MonoBehaviour, UnityEngine.EventSystems.IBeginDragHandler, UnityEngine.EventSystems.IDragHandler, UnityEngine.EventSystems.IEndDragHandler
    {
        public RectTransform content;
        public Vector2 velocity;
        bool dragging;
        float lastX;
        public void StopMovement() { velocity = Vector2.zero; }

        // A drag that starts over the rect moves the content across with the pointer.
        public void OnBeginDrag(UnityEngine.EventSystems.PointerEventData data)
        {
            dragging = RectTransformUtility.RectangleContainsScreenPoint((RectTransform)transform, data.position);
            lastX = data.position.x;
        }
        public void OnDrag(UnityEngine.EventSystems.PointerEventData data)
        {
            if (dragging)
                content.anchoredPosition = content.anchoredPosition + new Vector2(data.position.x - lastX, 0);
            lastX = data.position.x;
        }
        public void OnEndDrag(UnityEngine.EventSystems.PointerEventData data) { dragging = false; }
    }

    public class Mask : MonoBehaviour { }
}

namespace UnityEngine
{
    public class Canvas : Behaviour { }
}
