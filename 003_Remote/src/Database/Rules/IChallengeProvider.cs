/*
 * Contract holding the current challenge, current user challenge, selected combo and challenge
 * creator, with change events for challenge and user challenge and promise-based calls to refresh
 * each.
 */
using System;
using App;
using Remote.WebServices.Responses.DataModels;
using RSG;
using Remote.WebServices.Responses.MixedEntities;
using Users.Interfaces;

namespace Database.Rules
{
	public interface IChallengeProvider
	{
		ChallengeEntity CurrentChallenge { get; }
		UserChallengeEntity CurrentUserChallenge { get; }
		ChallengeCombo CurrentChallengeCombo { get; set; }
		IUser UserChallengeCreator { get; }
		event EventHandler ChallengeChangedEvent;
		event EventHandler UserChallengeChangedEvent;
		IPromise UpdateChallenge();
		IPromise UpdateUserChallenge();
	}
}
