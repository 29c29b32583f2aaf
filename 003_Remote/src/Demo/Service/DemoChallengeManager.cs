/*
 * Serves challenges from the fixed DemoChallenges data set rather than a remote source, behind the
 * IChallengeManager interface. GetChallenges resolves at once with the data set's list.
 * GetComboList passes the challenge values, keyed by ID, to ChallengeCombosFactory for the given
 * student.
 */
using System.Collections.Generic;
using System.Linq;
using Database.Rules;
using Remote.WebServices.Responses.DataModels;
using Remote.WebServices.Responses.MixedEntities;
using RSG;
using Users.Interfaces;
using Utils;

namespace Demo.Service
{
    public class DemoChallengeManager : IChallengeManager
    {
        private readonly ChallengeCombosFactory challengeCombosFactory;
        private readonly Data.DemoChallenges demoChallenges;

        public DemoChallengeManager(Data.DemoChallenges demoChallenges, ChallengeCombosFactory challengeCombosFactory)
        {
            this.demoChallenges = demoChallenges;
            this.challengeCombosFactory = challengeCombosFactory;
        }

        /// <summary>
        /// A new dictionary is built from the data set on every read. ToDictionary throws if two
        /// demo challenges share an ID.
        /// </summary>
        public IDictionary<int, ChallengeEntity> Challenges => demoChallenges.All.ToDictionary(item => item.ID, item => item);

        public IPromise<List<ChallengeEntity>> GetChallenges()
        {
            return PromiseUtil.Resolve(demoChallenges.All);
        }

        public void ClearCaches()
        {
            throw new System.NotImplementedException();
        }

        public IList<ChallengeCombo> GetComboList(IStudent student)
        {
            // Each call rebuilds Challenges first, so the combos always come from the current demo
            // data.
            return challengeCombosFactory.Create(student, Challenges.Values).ToList();
        }

        public IPromise<UserChallengeEntity> SaveUserChallenge(UserChallengeEntity entry)
        {
            throw new System.NotImplementedException();
        }
    }
}
