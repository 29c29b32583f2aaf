/*
 * Caches challenges per classroom and serves them for whichever classroom the classroom manager
 * currently reports. GetChallenges fills two shared collections: the challenge map keyed by
 * challenge ID and the list of classrooms already fetched. Later calls for a fetched classroom are
 * answered from the map without a request. GetComboList reads only the map, so it needs a resolved
 * GetChallenges for the current classroom first. ClearCaches empties both collections together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RSG;
using Remote.WebServices.Operations;
using Remote.WebServices.Responses.DataModels;
using Remote.WebServices.Responses.MixedEntities;
using UnityEngine;
using Users.Interfaces;
using Utils;

namespace Database.Rules
{
    public class ChallengeManager : IChallengeManager
    {
        private readonly ChallengeCombosFactory challengeComboListFactory;
        private readonly IClassroomManager classroomManager;
        private readonly IGetChallengesOperation getChallengesOperation;

        public ChallengeManager(
            IClassroomManager classroomManager, 
            IGetChallengesOperation getChallengesOperation,
            ChallengeCombosFactory challengeComboListFactory)
        {
            this.classroomManager = classroomManager;
            this.getChallengesOperation = getChallengesOperation;
            this.challengeComboListFactory = challengeComboListFactory;
            Challenges = new Dictionary<int, ChallengeEntity>();
            RetrievedClassrooms = new List<int>();
        }

        public IList<int> RetrievedClassrooms { get; }
        public IDictionary<int, ChallengeEntity> Challenges { get; }

        public IPromise<List<ChallengeEntity>> GetChallenges()
        {
            // Cache hit: the shared map is filtered by the current classroom ID instead of sending
            // a request.
            if (RetrievedClassrooms.Contains(classroomManager.CurrentClassroom.ID))
            {
                return PromiseUtil.Resolve(Challenges.Where(kvp =>
                                                kvp.Value.ClassroomID
                                                == classroomManager.CurrentClassroom
                                                                   .ID).Select(kvp => kvp.Value)
                                                     .ToList());
            }
            
            // The ID is captured before the request so results are recorded against the classroom
            // they were fetched for, even if the current classroom changes meanwhile.
            var classroomID = classroomManager.CurrentClassroom.ID;
            getChallengesOperation.ClassroomID = classroomID;
            return getChallengesOperation.Send().Then(challengeEntities =>
                {
                    // Marked only on success; after a failure the classroom stays unmarked and the
                    // next call retries.
                    RetrievedClassrooms.Add(classroomID);
                    foreach (var challengeEntity in challengeEntities)
                    {
                        // Upserts by challenge ID, so a later duplicate ID in the response
                        // replaces the earlier entry.
                        if (Challenges.ContainsKey(challengeEntity.ID))
                        {
                            Challenges[challengeEntity.ID] = challengeEntity;
                        }
                        else
                        {
                            Challenges.Add(challengeEntity.ID, challengeEntity);
                        }
                    }
                    return challengeEntities;
                })
                .Catch((Exception ex) =>
                {
                    // Failures are logged and turned into an empty list, so callers' promises
                    // resolve rather than reject.
                    Debug.LogException(ex);
                    return new List<ChallengeEntity>();
                }
            );
        }

        public IList<ChallengeCombo> GetComboList(IStudent student)
        {
            // Reads the cache only, so a classroom not yet fetched yields no challenges.
            var challenges = Challenges.Values.Where(x => x.ClassroomID == classroomManager.CurrentClassroom.ID);
            var comboList = challengeComboListFactory.Create(student, challenges);
            
            return comboList.ToList();
        }

        public void ClearCaches()
        {
            Challenges.Clear();
            RetrievedClassrooms.Clear();
        }
    }
}
