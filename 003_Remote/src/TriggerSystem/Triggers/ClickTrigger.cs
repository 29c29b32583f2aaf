/*
 * When clicked and play mode is not paused, adds this trigger's result to the end of the play-mode
 * queue of lined-up results. Construct must be injected before the first click arrives.
 */
using PlayMode;
using TriggerSystem.Results;
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace TriggerSystem.Triggers
{
    public class ClickTrigger : MonoBehaviour, ITrigger, IPointerClickHandler
    {
        private PlayModeStateModel playModeState;

        public IResult Result { get; set; }

        [Inject]
        public void Construct(PlayModeStateModel playModeState)
        {
            this.playModeState = playModeState;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (playModeState.Paused) return;
            playModeState.LineUpResults.AddLast(Result);
        }
    }
}
