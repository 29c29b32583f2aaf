/*
 * Slider toggle for the challenge name on the overlay: with no current challenge name it hides
 * itself and forces the flag off, otherwise it mirrors the model and flips ShowChallengeName on
 * each click.
 */
using UI.Behaviors.SliderButton;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Database.Rules;
using Zenject;

namespace UI.Screenshots
{
    [RequireComponent(typeof(SliderButton))]
    public class ToggleChallengeName : MonoBehaviour, IPointerClickHandler
    {
        private ScreenshotModel model;

        [Inject]
        public void Construct(ScreenshotModel model, IChallengeProvider challengeProvider)
        {
            this.model = model;
            if (string.IsNullOrEmpty(challengeProvider.CurrentChallenge?.Name))
            {
                gameObject.SetActive(false);
                this.model.ShowChallengeName = false;
            }

            // Read after the possible force-off so the slider matches the model.
            GetComponent<SliderButton>()
                .ToggledOn = this.model.ShowChallengeName;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            model.ShowChallengeName = !model.ShowChallengeName;
        }
    }
}
