/*
 * Slider toggle for the world name: an unnamed world hides it and forces the flag off, otherwise
 * each click flips ShowWorldName in the shared model.
 */
using UI.Behaviors.SliderButton;
using UnityEngine;
using UnityEngine.EventSystems;
using Worlds.Interfaces;
using Zenject;

namespace UI.Screenshots
{
    [RequireComponent(typeof(SliderButton))]
    public class ToggleWorldName : MonoBehaviour, IPointerClickHandler
    {
        private ScreenshotModel model;
        private SliderButton sliderButton;
        private IWorld world;

        [Inject]
        public void Construct(ScreenshotModel model, IWorld world)
        {
            this.model = model;
            this.world = world;
            // Forced off before the slider reads the model, so both end up off together.
            if (string.IsNullOrEmpty(world.Name))
            {
                this.model.ShowWorldName = false;
                gameObject.SetActive(false);
            }

            GetComponent<SliderButton>()
                .ToggledOn = this.model.ShowWorldName;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            model.ShowWorldName = !model.ShowWorldName;
        }
    }
}
