/*
 * Relays this object's EventSystem begin-drag, drag and end-drag callbacks as one OnTouch event
 * with the pointer id, the pointer's screen position and Began, Moved or Ended; nothing is sent
 * while there is no subscriber.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TouchPad : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public delegate void TouchDelegate(int id, Vector3 pos, TouchPhase phase);
    public event TouchDelegate OnTouch = null;

    public void OnBeginDrag(PointerEventData eventData)
    {
        if(OnTouch != null)
            OnTouch(eventData.pointerId, eventData.position, TouchPhase.Began);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (OnTouch != null)
            OnTouch(eventData.pointerId, eventData.position, TouchPhase.Moved);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (OnTouch != null)
            OnTouch(eventData.pointerId, eventData.position, TouchPhase.Ended);
    }
}
