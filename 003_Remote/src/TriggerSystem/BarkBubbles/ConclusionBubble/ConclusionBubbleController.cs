/*
 * Full-screen bubble controller for a conclusion text that pauses play mode while the bubble is
 * open. Paused is set before the base open runs and cleared only after the base close has
 * finished.
 */
using PlayMode;
using RSG;
using TriggerSystem.BarkBubbles.PlayBarkBubble;
using UnityEngine;

namespace TriggerSystem.BarkBubbles.ConclusionBubble
{
    public class ConclusionBubbleController : FullScreenBubbleController
    {
        private readonly PlayModeStateModel playModeState;

        public ConclusionBubbleController(PlayModeStateModel playModeState, IPlayBubbleView view, Transform transform) : base(view, transform)
        {
            this.playModeState = playModeState;
        }

        public override IPromise Open()
        {
            playModeState.Paused = true;
            return base.Open();
        }

        public override void Close()
        {
            base.Close();
            playModeState.Paused = false;
        }
    }
}
