/*
 * Slider that raises ToggledEvent after SliderSwitched; both carry the new state.
 */
using System;

namespace UI.Behaviors.SliderButton
{
    public class EventSliderButton : SliderButton
    {
        public event EventHandler<bool> ToggledEvent;

        protected override void OnSwitched()
        {
            base.OnSwitched();
            ToggledEvent?.Invoke(this, ToggledOn);
        }
    }
}
