/*
 * A user whose Worlds reads and writes the worlds on its UserEntity, and who always reports the
 * first-run tutorial as shown.
 */
using System.Collections.Generic;
using Remote.WebServices.Operations;
using Remote.WebServices.Responses.DataModels;
using Users.Interfaces;

namespace Users
{
    public class Manager : User, IManager
    {
        public Manager(UserEntity userEntity,
            IGetMyUserOperation getMyUserOperation = null) : base(getMyUserOperation, userEntity)
        {
        }

        public List<WorldEntity> Worlds
        {
            // Reading with no entity gives null, while setting requires an entity.
            get => UserEntity?.Worlds;
            set => UserEntity.Worlds = value;
        }

        public override bool TutorialShownOnFirstRun => true;
    }
}
