/*
 * A toggle driven by clicks. Each click flips ToggledOn, whose setter redraws through ShowState,
 * and then OnSwitched raises SliderSwitched with the new value. Setting ToggledOn from code
 * redraws but raises no event.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UI.Behaviors.SliderButton
{
    public class BaseSliderButton : MonoBehaviour, IPointerClickHandler
    {
        private bool toggledOn;

        public event EventHandler<bool> SliderSwitched;

        public bool ToggledOn
        {
            get => toggledOn;
            set
            {
                toggledOn = value;
                ShowState();
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            ToggledOn = !toggledOn;
            OnSwitched();
        }

        protected virtual void OnSwitched()
        {
            SliderSwitched?.Invoke(this, toggledOn);
        }

        protected virtual void ShowState()
        {
        }
    }
}
