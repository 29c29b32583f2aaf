/*
 * Slider toggle for the subworld name: it hides itself and forces the flag off when subworlds are
 * disallowed or the active subworld has no name, otherwise it flips ShowSubworldName on each
 * click.
 */
using UI.Behaviors.SliderButton;
using UnityEngine;
using UnityEngine.EventSystems;
using Worlds.Interfaces;
using Database.Rules;
using Zenject;

namespace UI.Screenshots
{
    [RequireComponent(typeof(SliderButton))]
    public class ToggleSubworldName : MonoBehaviour, IPointerClickHandler
    {
        private ScreenshotModel model;

        [Inject]
        public void Construct(IChallengeProvider challengeProvider, IWorld world, ScreenshotModel model)
        {
            this.model = model;

            // Only an explicit false disables on the rules side: with no current challenge and a
            // named subworld the toggle stays active, though the model getter still reads false.
            if (challengeProvider.CurrentChallenge?.Rules?.SubWorldsAllowed == false ||
                string.IsNullOrEmpty(world.ActiveSubWorld.Name))
            {
                gameObject.SetActive(false);
                model.ShowSubworldName = false;
            }

            // Taken from the gated getter, so the slider shows off whenever the rules don't allow
            // subworlds.
            GetComponent<SliderButton>().ToggledOn = model.ShowSubworldName;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            model.ShowSubworldName = !model.ShowSubworldName;
        }
    }
}
