/*
 * Fetches a guest's classroom challenges by classroom code and caches them by ID in the Challenges
 * dictionary. GetChallenges returns the cache when it is non-empty. Otherwise it sends the
 * operation, merges the results into the cache and resolves with them, and a failure is logged and
 * resolves with an empty list. GetComboList reads only the cache, so before a successful
 * GetChallenges it sees an empty collection.
 */
using Database.Rules;
using Remote.WebServices.Operations;
using Remote.WebServices.Responses.DataModels;
using Remote.WebServices.Responses.MixedEntities;
using RSG;
using System.Collections.Generic;
using System.Linq;
using Users.Interfaces;
using Utils;

namespace Guest.Service
{
    public class GuestChallengeManager : IChallengeManager
    {
        private readonly ChallengeCombosFactory challengeCombosFactory;
        private readonly IGuestGetChallengesOperation getChallengesOperation;
        private readonly GuestUser user;

        public GuestChallengeManager(GuestUser user, IGuestGetChallengesOperation getChallengesOperation, ChallengeCombosFactory challengeCombosFactory)
        {
            this.user = user;
            this.getChallengesOperation = getChallengesOperation;
            this.challengeCombosFactory = challengeCombosFactory;
            Challenges = new Dictionary<int, ChallengeEntity>();
        }

        public IDictionary<int, ChallengeEntity> Challenges { get; }

        public IPromise<List<ChallengeEntity>> GetChallenges()
        {
            // Any non-empty cache short-circuits the request. An empty server result leaves the
            // cache empty, so the next call asks the server again, and ClearCaches forces a
            // refetch.
            if (Challenges.Count != 0)
            {
                return PromiseUtil.Resolve(Challenges.Values.ToList());
            }

            getChallengesOperation.ClassroomCode = user.ClassroomCode;
            return getChallengesOperation.Send().Then(challengeEntities =>
            {
                foreach (var challengeEntity in challengeEntities)
                {
                    // When one response holds duplicate IDs, the later entry replaces the earlier
                    // one in the cache. For example, two entries with ID 7 leave only the second
                    // cached, while the returned list still holds both.
                    if (Challenges.ContainsKey(challengeEntity.ID))
                    {
                        Challenges[challengeEntity.ID] = challengeEntity;
                    }
                    else
                    {
                        Challenges.Add(new KeyValuePair<int, ChallengeEntity>(challengeEntity.ID, challengeEntity));
                    }
                }

                // This resolves with the server's list as received, not with the cache values.
                return challengeEntities;
            }).Catch(ex =>
            {
                UnityEngine.Debug.LogException(ex);
                return new List<ChallengeEntity>();
            });
        }

        public void ClearCaches()
        {
            Challenges.Clear();
        }

        public IList<ChallengeCombo> GetComboList(IStudent student)
        {
            return challengeCombosFactory.Create(student, Challenges.Values).ToList();
        }
    }
}
