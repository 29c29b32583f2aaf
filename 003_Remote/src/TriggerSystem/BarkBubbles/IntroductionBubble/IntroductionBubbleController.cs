/*
 * Full-screen bubble controller for an introduction text; it adds nothing to the base behaviour
 * beyond storing the injected play mode state.
 */
using PlayMode;
using RSG;
using TriggerSystem.BarkBubbles.PlayBarkBubble;
using UnityEngine;

namespace TriggerSystem.BarkBubbles.IntroductionBubble
{
    public class IntroductionBubbleController : FullScreenBubbleController
    {
        private readonly PlayModeStateModel playModeState;

        public IntroductionBubbleController(PlayModeStateModel playModeState, IPlayBubbleView view, Transform transform) : base(view, transform)
        {
            this.playModeState = playModeState;
        }
    }
}
