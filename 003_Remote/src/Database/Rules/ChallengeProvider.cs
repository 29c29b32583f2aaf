/*
 * Holds the challenge and user challenge the player is working on as one combo, and refreshes
 * either half from the server. Assigning a new combo clears the cached creator and raises a change
 * event for each half that differs from before. The refresh methods instead write the new entity
 * into the existing combo.
 */
using System;
using JetBrains.Annotations;
using RSG;
using Remote.WebServices.Operations;
using Remote.WebServices.Responses.DataModels;
using Remote.WebServices.Responses.MixedEntities;
using Users.Interfaces;
using Utils;
using Zenject;
using EventHandler = System.EventHandler;

namespace Database.Rules
{
    public class ChallengeProvider : IChallengeProvider
    {
        private readonly IGetChallengeOperation getChallengeOperation;
        private readonly IGetUserChallengeOperation getUserChallengeOperation;
        private readonly IPlayer loggedInUser;
        private readonly IUserManager userManager;
        private ChallengeCombo currentChallengeCombo;
        private IUser userChallengeCreator;

        public ChallengeProvider(
            IGetUserChallengeOperation getUserChallengeOperation,
            IGetChallengeOperation getChallengeOperation,
            IPlayer loggedInUser,
            IUserManager userManager,
            [InjectOptional]ChallengeCombo challengeCombo)
        {
            this.getUserChallengeOperation = getUserChallengeOperation;
            this.getChallengeOperation = getChallengeOperation;
            this.loggedInUser = loggedInUser;
            this.userManager = userManager;

            // Note: For now, we need to inject the challenge combo from the scene context. Injecting it into other contexts
            // seems to break something else related to IGoToLevelMapState (titlebar+backbutton stop working).
            if (challengeCombo != null)
            {
                CurrentChallengeCombo = challengeCombo;
            }
        }

        public event EventHandler ChallengeChangedEvent;
        public event EventHandler UserChallengeChangedEvent;

        public ChallengeEntity CurrentChallenge => CurrentChallengeCombo?.Challenge;
        public UserChallengeEntity CurrentUserChallenge => CurrentChallengeCombo?.UserChallenge;

        public ChallengeCombo CurrentChallengeCombo
        {
            get => currentChallengeCombo;
            set
            {
                var previousChallengeCombo = currentChallengeCombo;
                // The cached creator belongs to the previous user challenge, so it is dropped and
                // recomputed on the next read.
                userChallengeCreator = null;
                currentChallengeCombo = value;

                // With no previous combo the left side is null, so the first assignment raises
                // both events whenever the new halves are non-null.
                if (previousChallengeCombo?.Challenge != value.Challenge)
                {
                    ChallengeChangedEvent?.Invoke(this, new EventArgs());
                }

                if (previousChallengeCombo?.UserChallenge != value.UserChallenge)
                {
                    UserChallengeChangedEvent?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Resolved once per combo: the logged-in player itself when its ID matches the user
        /// challenge's student ID, otherwise a lookup by that ID. A null lookup result is not
        /// cached, so the lookup runs again on the next read.
        /// </summary>
        public IUser UserChallengeCreator =>
            userChallengeCreator ??
            (userChallengeCreator = loggedInUser.ID == CurrentChallengeCombo.UserChallenge.StudentID
                ? (IUser) loggedInUser
                : userManager.GetUser(CurrentChallengeCombo.UserChallenge.StudentID));

        public IPromise UpdateChallenge()
        {
            // A challenge ID of 0 sends no request; the promise resolves at once.
            if (CurrentChallenge.ID == 0)
            {
                return PromiseUtil.Resolve();
            }
            getChallengeOperation.ChallengeID = CurrentChallenge.ID;
            return getChallengeOperation.Send().Then(updatedChallenge =>
            {
                if (!CurrentChallenge.Equals(updatedChallenge))
                {
                    // The combo's property is set directly, not through CurrentChallengeCombo, so
                    // the setter's events and creator reset do not run.
                    CurrentChallengeCombo.Challenge = updatedChallenge;
                }
            });
        }

        public IPromise UpdateUserChallenge()
        {
            // As in UpdateChallenge, an ID of 0 resolves immediately without a request.
            if (CurrentUserChallenge.ID == 0)
            {
                return PromiseUtil.Resolve();
            }
            
            getUserChallengeOperation.UserID = CurrentUserChallenge.StudentID;
            getUserChallengeOperation.UserChallengeID = CurrentUserChallenge.ID;
            return getUserChallengeOperation.Send().Then(updatedUserChallenge =>
            {
                if (!CurrentUserChallenge.Equals(updatedUserChallenge))
                {
                    // Replaces only the user challenge half of the current combo; the cached
                    // creator is left as it is.
                    CurrentChallengeCombo.UserChallenge = updatedUserChallenge;
                }
            });
        }
    }
}
