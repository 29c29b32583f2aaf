/*
 * Zenject placeholder factory whose Create turns a student and a set of challenge entities into
 * challenge combos.
 */
using System.Collections.Generic;
using Remote.WebServices.Responses.DataModels;
using Remote.WebServices.Responses.MixedEntities;
using Users.Interfaces;
using Zenject;

namespace Database.Rules
{
    public class ChallengeCombosFactory : PlaceholderFactory<IStudent, IEnumerable<ChallengeEntity>, IEnumerable<ChallengeCombo>> {}
}
