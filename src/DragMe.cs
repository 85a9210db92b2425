using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A draggable UI icon. It follows the pointer while dragged and tells mScreenToWorldPlacing so.
/// </summary>
public class DragMe : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public bool isDragged;

    public void OnBeginDrag(PointerEventData eventData)
    {
        isDragged = true;
        transform.position = eventData.position;
    }

    public void OnDrag(PointerEventData eventData)
    {
        transform.position = eventData.position;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        isDragged = false;
    }
}
