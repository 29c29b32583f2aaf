/*
 * A user with profile data, a language, tutorial progress stored as an int, and a cache refresh
 * that returns a promise and is announced by an event.
 */
using System;
using Remote.WebServices.Responses.DataModels;
using RSG;

namespace Users.Interfaces
{
    public interface IPlayer : IUser
    {
        string Username { get; }
        string UserType { get; }
        UserCustomData CustomData { get; }
        UserEntity UserEntity { get; }
        LanguageEntity Language { get; }
        int CurrentTutorialPhase { get; set; }
        bool TutorialShownOnFirstRun { get; }

        event EventHandler CacheRefreshedEvent;

        IPromise RefreshCache();
    }
}
