/*
 * Immutable signal payload carrying the ChallengeCombo whose information subscribers should show.
 */
using Remote.WebServices.Responses.MixedEntities;

namespace UI.Behaviors
{
	public struct ShowChallengeInfoSignal
	{
		public readonly ChallengeCombo ChallengeCombo;

		public ShowChallengeInfoSignal(ChallengeCombo challengeCombo)
		{
			ChallengeCombo = challengeCombo;
		}
	}
}
