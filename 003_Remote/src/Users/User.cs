/*
 * Base for users built from a server UserEntity. It exposes the entity's fields through getters
 * that tolerate a missing entity, makes sure custom data exists whenever an entity is set, and can
 * reload the entity through a fetch operation, raising an event afterwards. CustomFactory picks
 * the concrete subclass from the entity's type string.
 */
using System;
using Database.Metadata;
using Remote.WebServices.Operations;
using Remote.WebServices.Responses.DataModels;
using RSG;
using UnityEngine;
using Users.Interfaces;
using Utils;
using Zenject;

namespace Users
{
    public abstract class User : IPlayer
    {
        public const string MANAGER_STRING = "ROLE_MANAGER";
        public const string FREE_STUDENT_STRING = "ROLE_FREE_STUDENT";

        private readonly IGetMyUserOperation getMyUserOperation;

        private UserEntity userEntity;

        protected User(IGetMyUserOperation getMyUserOperation,
            UserEntity userEntity = null)
        {
            this.getMyUserOperation = getMyUserOperation;
            // Goes through the property so that the custom data default is also applied to the
            // first entity.
            if (userEntity != null) UserEntity = userEntity;
        }

        public UserEntity UserEntity
        {
            get => userEntity;
            set
            {
                userEntity = value;
                // Keeps CustomData non-null for any stored entity by filling in the passed entity
                // object itself.
                if (userEntity != null && userEntity.Data == null) userEntity.Data = new UserCustomData();
            }
        }

        /// <summary>
        /// Without an entity the id reads as 0.
        /// </summary>
        public int ID => UserEntity?.ID ?? 0;
        public string DisplayName => UserEntity?.DisplayName;
        public string Username => UserEntity?.Username;
        public string UserType => UserEntity?.Type;
        public UserCustomData CustomData => UserEntity?.Data;

        public PlayableCharacterMetadata Metadata
        {
            get => UserEntity?.Character;
            set => UserEntity.Character = value;
        }

        /// <summary>
        /// Free students count as managers here, but CustomFactory builds a Manager only for
        /// MANAGER_STRING, so a free student becomes a Student whose IsManager is true.
        /// </summary>
        public bool IsManager => UserType == MANAGER_STRING || UserType == FREE_STUDENT_STRING;
        public LanguageEntity Language => UserEntity?.Language;
        public int CurrentTutorialPhase { get; set; }

        public abstract bool TutorialShownOnFirstRun { get; }

        public IPromise RefreshCache()
        {
            // The entity is replaced and CacheRefreshedEvent raised only when the fetch succeeds;
            // a failure is only logged.
            return getMyUserOperation.Send().Then(userEntity =>
            {
                UserEntity = userEntity;
                CacheRefreshedEvent?.Invoke(this, EventArgs.Empty);
            }).Catch(Debug.LogException);
        }

        public event EventHandler CacheRefreshedEvent;

        public class Factory : PlaceholderFactory<UserEntity, User>
        {
        }

        public class CustomFactory : IFactory<UserEntity, User>

        {
            private readonly DiContainer container;

            public CustomFactory(DiContainer container)
            {
                this.container = container;
            }

            public User Create(UserEntity entity)
            {
                object[] args = {entity};
                // The args array is passed to Zenject's Instantiate as extra constructor
                // arguments, so the entity fills the UserEntity parameter and the remaining
                // parameters come from the container.
                return entity.Type == MANAGER_STRING ? container.Instantiate<Manager>(args) : container.Instantiate<Student>(args);
            }
        }
    }
}
