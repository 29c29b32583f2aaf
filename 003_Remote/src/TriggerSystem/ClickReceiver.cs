/*
 * Turns Unity pointer click, enter and exit callbacks into C# events, with itself as sender and
 * the pointer data as argument. A callback with no subscribers does nothing.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace TriggerSystem
{
    public class ClickReceiver : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
    {
        public event EventHandler<PointerEventData> OnClick;
        public event EventHandler<PointerEventData> PointerEnterEvent;
        public event EventHandler<PointerEventData> PointerExitEvent;

        public void OnPointerClick(PointerEventData eventData) => OnClick?.Invoke(this, eventData);

        public void OnPointerEnter(PointerEventData eventData) => PointerEnterEvent?.Invoke(this, eventData);

        public void OnPointerExit(PointerEventData eventData) => PointerExitEvent?.Invoke(this, eventData);
    }
}
