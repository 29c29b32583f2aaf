/*
 * Two immutable signal payloads that carry a challenge combo. One asks to open play mode with a
 * given play-mode state, and the other asks to remove the combo from the portfolio.
 */
using Remote.WebServices.Responses.MixedEntities;
using PlayMode;

namespace MainMenu.Signals
{
    public struct OpenPlayModeSignal
    {
        public ChallengeCombo Combo { get; }
        public PlayModeState State { get; }

        /// <summary>
        /// State defaults to Normal when only the combo is passed.
        /// </summary>
        public OpenPlayModeSignal(ChallengeCombo combo, PlayModeState state = PlayModeState.Normal)
        {
            Combo = combo;
            State = state;
        }
    }

    public struct RemoveFromPortfolioSignal
    {
        public ChallengeCombo Combo { get; }

        public RemoveFromPortfolioSignal(ChallengeCombo combo)
        {
            Combo = combo;
        }
    }
}
