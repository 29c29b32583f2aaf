/*
 * A classroom student that adds access to its entity's challenge list and never shows the tutorial
 * on first run.
 */
using System.Collections.Generic;
using Remote.WebServices.Operations;
using Remote.WebServices.Responses.DataModels;
using Users.Interfaces;

namespace Users
{
    public class Student : User, IStudent
    {
        public Student(UserEntity userEntity,
            IGetMyUserOperation getMyUserOperation = null) : base(getMyUserOperation, userEntity)
        {
        }

        public List<UserChallengeEntity> UserChallenges
        {
            get => UserEntity?.UserChallenges;
            // The getter tolerates a missing entity, but the setter needs one.
            set => UserEntity.UserChallenges = value;
        }

        public override bool TutorialShownOnFirstRun => false;
    }
}
