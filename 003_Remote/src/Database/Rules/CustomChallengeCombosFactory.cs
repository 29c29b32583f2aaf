/*
 * Pairs each challenge with the student's user challenges for it and builds one challenge combo
 * per pair. A challenge with no user challenge gets a placeholder in the NEW state.
 */
using System.Collections.Generic;
using System.Linq;
using Constants;
using Remote.WebServices.Responses.DataModels;
using Remote.WebServices.Responses.MixedEntities;
using Users.Interfaces;
using Zenject;

namespace Database.Rules
{
    public class CustomChallengeCombosFactory : IFactory<IStudent, IEnumerable<ChallengeEntity>, IEnumerable<ChallengeCombo>>
    {
        private readonly ChallengeCombo.Factory challengeComboFactory;

        public CustomChallengeCombosFactory(ChallengeCombo.Factory challengeComboFactory)
        {
            this.challengeComboFactory = challengeComboFactory;
        }

        public IEnumerable<ChallengeCombo> Create(IStudent student, IEnumerable<ChallengeEntity> challenges)
        {
            // DefaultIfEmpty yields that placeholder, tied to this challenge and student, only
            // when no user challenge matched.
            IEnumerable<UserChallengeEntity> getUserChallenges(ChallengeEntity challenge, IEnumerable<UserChallengeEntity> userChallenges) => userChallenges.DefaultIfEmpty(
                new UserChallengeEntity
                {
                    UserChallengeState = UserChallengeStates.NEW,
                    ChallengeID = challenge.ID,
                    StudentID = student.ID
                }
            );

            // Example: challenges 1 and 2, with two user challenges for 1 and none for 2, give
            // three combos. The query is lazy and reruns on each enumeration.
            return challenges.GroupJoin(
                student.UserChallenges,
                challenge => challenge.ID,
                userChallenge => userChallenge.ChallengeID,
                (challenge, userChallenges) => new { challenge, userChallenges })
                .SelectMany(a => getUserChallenges(a.challenge, a.userChallenges), (a, b) => challengeComboFactory.Create(a.challenge, b));
        }
    }
}
