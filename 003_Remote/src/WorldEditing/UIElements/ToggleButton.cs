/*
 * Each pointer click flips ToggledOn and then raises Clicked, so handlers see the new state.
 * Subclasses can override OnClick to change what happens after the flip.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace WorldEditing.UIElements
{
    public class ToggleButton : MonoBehaviour, IPointerClickHandler
    {
        public event EventHandler Clicked;

        public bool ToggledOn { get; set; }

        public void OnPointerClick(PointerEventData eventData)
        {
            ToggledOn = !ToggledOn;
            OnClick();
        }

        protected virtual void OnClick() => Clicked?.Invoke(this, EventArgs.Empty);
    }
}
