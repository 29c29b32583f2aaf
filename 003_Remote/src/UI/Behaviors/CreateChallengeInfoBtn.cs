/*
 * On click, fires a ShowChallengeInfoSignal on the Zenject signal bus carrying the ChallengeCombo
 * injected at construction, so subscribers receive that challenge.
 */
using Remote.WebServices.Responses.MixedEntities;
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace UI.Behaviors
{
	public class CreateChallengeInfoBtn : MonoBehaviour, IPointerClickHandler
	{
		public ChallengeCombo Challenge;
		SignalBus signalBus;

		[Inject]
		void Construct(SignalBus signalBus, ChallengeCombo challenge)
		{
			Challenge = challenge;
			this.signalBus = signalBus;
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			signalBus.Fire(new ShowChallengeInfoSignal(Challenge));
		}
	}
}
