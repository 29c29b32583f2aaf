/*
 * Turns a completed pointer click on this object into a parameterless ConfirmEvent, raised only
 * when something has subscribed.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UI.UIElements.Buttons
{
    public class ConfirmButton : MonoBehaviour, IPointerClickHandler
    {
        public event EventHandler ConfirmEvent;

        public void OnPointerClick(PointerEventData eventData)
        {
            ConfirmEvent?.Invoke(this,EventArgs.Empty);
        }
    }
}
