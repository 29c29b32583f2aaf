/*
 * Slider toggle that starts from the model's ShowUserName and flips it on each click;
 * ScreenshotCanvas shows or hides the player name in response.
 */
using UI.Behaviors.SliderButton;
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace UI.Screenshots
{
    [RequireComponent(typeof(SliderButton))]
    public class TogglePlayerName : MonoBehaviour, IPointerClickHandler
    {
        private ScreenshotModel model;
        private SliderButton sliderButton;

        [Inject]
        public void Construct(ScreenshotModel model)
        {
            this.model = model;
            GetComponent<SliderButton>().ToggledOn = model.ShowUserName;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            model.ShowUserName = !model.ShowUserName;
        }
    }
}
