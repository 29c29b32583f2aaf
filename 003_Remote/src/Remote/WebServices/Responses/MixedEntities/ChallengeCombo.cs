/*
 * Pairs a challenge with one user's attempt at it. Using the injected player, it answers whether
 * that attempt belongs to the logged-in user and whether it may still be edited. The Zenject
 * Factory takes the two entities as arguments, and the container supplies the player.
 */
using Constants;
using Newtonsoft.Json;
using Remote.WebServices.Responses.DataModels;
using Users.Interfaces;
using Zenject;

namespace Remote.WebServices.Responses.MixedEntities
{
	public class ChallengeCombo
	{
		private readonly IPlayer player;

		public ChallengeCombo(ChallengeEntity challenge, UserChallengeEntity userChallenge, IPlayer player)
		{
			Challenge = challenge;
			UserChallenge = userChallenge;
			this.player = player;
		}

		[JsonProperty(PropertyName = "challenge")]
		public ChallengeEntity Challenge { get; set; }

		[JsonProperty(PropertyName = "user_challenge")]
		public UserChallengeEntity UserChallenge { get; set; }

		/// <summary>
		/// Compares the logged-in player's ID with the StudentID of the user challenge.
		/// </summary>
		public bool LoggedInUsersChallenge => player.ID == UserChallenge.StudentID;

		/// <summary>
		/// True only when the state is NEW, NONE or NEED_REVISION and the attempt is also the
		/// logged-in player's own.
		/// </summary>
		public bool AllowsWorldEditing =>
			(UserChallenge.UserChallengeState == UserChallengeStates.NEW ||
			 UserChallenge.UserChallengeState == UserChallengeStates.NONE ||
			 UserChallenge.UserChallengeState == UserChallengeStates.NEED_REVISION) &&
			LoggedInUsersChallenge;

		public class Factory : PlaceholderFactory<ChallengeEntity, UserChallengeEntity, ChallengeCombo>
		{
		}
	}
}
