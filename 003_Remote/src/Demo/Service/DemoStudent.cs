/*
 * Represents the demo player as both student and player, backed by the shared DemoUserEntity and
 * DemoUserChallenges. It always reports being logged in, with no public challenges and no
 * first-run tutorial. A cache refresh completes at once without contacting anything. Character
 * changes are written straight into the shared user entity.
 */
using System;
using System.Collections.Generic;
using Database.Metadata;
using Demo.Data;
using RSG;
using Users.Interfaces;
using Utils;
using Zenject;


namespace Demo.Service
{
    public class DemoStudent : IStudent, IPlayer
    {
        public class Factory : PlaceholderFactory<DemoStudent> { }

        private readonly DemoUserChallenges demoUserChallenges;
        private readonly DemoUserEntity userEntity;

        public DemoStudent(DemoUserEntity userEntity, DemoUserChallenges demoUserChallenges)
        {
            this.userEntity = userEntity;
            this.demoUserChallenges = demoUserChallenges;
            CustomData = new Remote.WebServices.Responses.DataModels.UserCustomData();
        }

        public int PublicChallenges => 0;

        public bool LoggedIn => true;

        public string DisplayName => userEntity.DisplayName;

        public int ID => userEntity.ID;

        /// <summary>
        /// Free students count as managers too, so a demo user of type ROLE_FREE_STUDENT gets the
        /// same result as ROLE_MANAGER.
        /// </summary>
        public bool IsManager => userEntity.Type == "ROLE_MANAGER" || userEntity.Type == "ROLE_FREE_STUDENT";

        /// <summary>
        /// Reads and writes go to the shared entity, so every DemoStudent created by the factory
        /// sees the change.
        /// </summary>
        public PlayableCharacterMetadata Metadata {
            get => userEntity.Character;
            set => userEntity.Character = value;
        }

        public int CurrentTutorialPhase { get; set; }

        public bool TutorialShownOnFirstRun => false;

        public Remote.WebServices.Responses.DataModels.UserCustomData CustomData { get; }

        public string Username => userEntity.Username;

        public string UserType => userEntity.Type;

        public Remote.WebServices.Responses.DataModels.LanguageEntity Language { get; }

        public Remote.WebServices.Responses.DataModels.UserEntity UserEntity => userEntity;

        public event EventHandler CacheRefreshedEvent;

        /// <summary>
        /// Returns an already resolved promise. CacheRefreshedEvent is not raised anywhere in this
        /// class.
        /// </summary>
        public IPromise RefreshCache()
        {
            return PromiseUtil.Resolve();
        }

        public void SetMetadata(PlayableCharacterMetadata metadata)
        {
            userEntity.Character = metadata;
        }

        /// <summary>
        /// The getter reads the current list from DemoUserChallenges on each access.
        /// </summary>
        public List<Remote.WebServices.Responses.DataModels.UserChallengeEntity> UserChallenges
        {
            get => demoUserChallenges.All;
            set => throw new NotImplementedException();
        }

        public void ClearCaches()
        {
        }
    }
}
