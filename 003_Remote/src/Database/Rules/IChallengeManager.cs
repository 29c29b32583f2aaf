/*
 * Contract for loading challenges, caching them in an int-keyed dictionary, clearing those caches,
 * and building a student's list of challenge combos.
 */
using System.Collections.Generic;
using App;
using Remote.WebServices.Responses.DataModels;
using RSG;
using Remote.WebServices.Responses.MixedEntities;
using Users.Interfaces;

namespace Database.Rules
{
	public interface IChallengeManager
	{
		IDictionary<int, ChallengeEntity> Challenges { get; }
		IPromise<List<ChallengeEntity>> GetChallenges();
		void ClearCaches();
		IList<ChallengeCombo> GetComboList(IStudent student);
	}
}
