/*
 * Adapts a GuestUserEntity to the IPlayer and IUser interfaces and adds the classroom code and ID
 * given at creation. Many members are fixed: a guest is never a manager, is always logged in, is
 * never shown the first-run tutorial, and RefreshCache resolves at once. The name, ID, username
 * and type come from the entity, and the character metadata is read from and written to the entity
 * directly.
 */
using Database.Metadata;
using Guest.Data;
using Remote.WebServices.Responses.DataModels;
using RSG;
using System;
using Users.Interfaces;
using Utils;
using Zenject;

namespace Guest.Service
{
    public class GuestUser : IPlayer, IUser
    {
        private readonly GuestUserEntity userEntity;

        public string ClassroomCode { get; }
        public int ClassroomID { get; }

        public GuestUser(string classroomCode, int classroomID, GuestUserEntity userEntity)
        {
            ClassroomCode = classroomCode;
            ClassroomID = classroomID;
            this.userEntity = userEntity;
        }

        public string DisplayName => userEntity.DisplayName;

        public int ID => userEntity.ID;

        public bool IsManager => false;

        public PlayableCharacterMetadata Metadata
        {
            get => userEntity.Character;
            set => userEntity.Character = value;
        }

        /// <summary>
        /// The tutorial phase is kept only on this object, not on the entity.
        /// </summary>
        public int CurrentTutorialPhase { get; set; }

        public bool TutorialShownOnFirstRun => false;

        /// <summary>
        /// Each read returns a new UserCustomData, so changes made to it are not kept.
        /// </summary>
        public UserCustomData CustomData { get => new UserCustomData(); }
        public string Username => userEntity.Username;
        public string UserType => userEntity.Type;
        /// <summary>
        /// Language is never assigned here, so it stays null.
        /// </summary>
        public LanguageEntity Language { get; }
        public UserEntity UserEntity => userEntity;

        public bool LoggedIn => true;

        public event EventHandler CacheRefreshedEvent;

        public IPromise RefreshCache() => PromiseUtil.Resolve();

        /// <summary>
        /// Has the same effect as the Metadata setter, which also writes to the entity's Character.
        /// </summary>
        public void SetMetadata(PlayableCharacterMetadata metadata)
        {
            userEntity.Character = metadata;
        }

        public class Factory : PlaceholderFactory<string, int, GuestUser> { }
    }
}
