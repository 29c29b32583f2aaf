/*
 * Shows the toggle state by sliding the handle horizontally, to +offset when on and -offset when
 * off, keeping its y. With the default 20, the handle sits at x 20 when on.
 */
using UnityEngine;

namespace UI.Behaviors.SliderButton
{
    public class SliderButton : BaseSliderButton
    {
        [Tooltip("The knob that slides from one side to the other")]
        [SerializeField] private RectTransform handle;
        [SerializeField] private float handleOffset = 20f;

        protected override void ShowState()
        {
            handle.anchoredPosition = new Vector2(ToggledOn ? handleOffset : -handleOffset, handle.anchoredPosition.y);
        }
    }
}
