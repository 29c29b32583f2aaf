/*
 * Builds a ChallengeCombo from a new ChallengeEntity and UserChallengeEntity through the injected
 * ChallengeCombo factory. It fills in the sub-world rules and the student ID only when an
 * IWorldModel was injected; without one, both entities keep their defaults.
 */
using Remote.WebServices.Responses.DataModels;
using Remote.WebServices.Responses.MixedEntities;
using Users.Interfaces;
using Worlds.Data;
using Worlds.Interfaces;
using Zenject;

namespace Database.Rules
{
    public class BlankChallengeComboFactory : IFactory<ChallengeCombo>
    {
        private readonly ChallengeCombo.Factory challengeComboFactory;
        private readonly IUser user;
        private readonly IWorldModel worldModel;
        
        public BlankChallengeComboFactory([InjectOptional]IWorldModel worldModel, IUser user, ChallengeCombo.Factory challengeComboFactory)
        {
            this.worldModel = worldModel;
            this.user = user;
            this.challengeComboFactory = challengeComboFactory;
        }

        public ChallengeCombo Create()
        {
            var challengeEntity = new ChallengeEntity();
            var userChallengeEntity = new UserChallengeEntity();
            
            if(worldModel != null)
            {
                challengeEntity.Rules.SubWorldSize = GetSubWorldSize();
                challengeEntity.Rules.SubWorldsAllowed = GetSubWorldsAllowed();
                userChallengeEntity.StudentID = worldModel.UserID;
            }

            return challengeComboFactory.Create(challengeEntity, userChallengeEntity);
        }

        /// <summary>
        /// NotSpecified maps to Big, and any other IslandType passes through unchanged.
        /// </summary>
        private SubWorldSize GetSubWorldSize()
        {
            if (worldModel.IslandType == SubWorldSize.NotSpecified)
            {
                return SubWorldSize.Big;
            }
            
            return worldModel.IslandType;
        }

        /// <summary>
        /// Only Big disallows sub-worlds. So NotSpecified gives size Big with SubWorldsAllowed
        /// still true.
        /// </summary>
        private bool GetSubWorldsAllowed()
        {
            return worldModel.IslandType != SubWorldSize.Big;
        }
    }
}
