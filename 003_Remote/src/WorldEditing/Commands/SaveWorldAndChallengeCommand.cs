/*
 * Saves the world together with the current user challenge. It first refreshes the challenge data,
 * then marks the challenge in progress, sends the save, copies back the returned user challenge ID
 * and refreshes the cache. Every step waits for the one before it.
 */
using Commands;
using Commands.PromiseCommands;
using Commands.PromiseCommands.Interfaces;
using Constants;
using Database.Rules;
using Remote.WebServices.Operations;
using Remote.WebServices.Responses.MixedEntities;
using RSG;

namespace WorldEditing.Commands
{
    public class SaveWorldAndChallengeCommand : ISaveWorldCommand
    {
        private readonly IChallengeProvider challengeProvider;
        private readonly RefreshCacheCommand refreshCacheCommand;
        private readonly SaveEntity.Factory saveFactory;
        private readonly ISaveOperation saveOperation;

        private readonly UpdateChallengeCombo updateChallengeCombo;

        public SaveWorldAndChallengeCommand(SaveEntity.Factory saveFactory,
            ISaveOperation saveOperation,
            IChallengeProvider challengeProvider,
            UpdateChallengeCombo updateChallengeCombo,
            RefreshCacheCommand refreshCacheCommand
        )
        {
            this.saveFactory = saveFactory;
            this.saveOperation = saveOperation;
            this.challengeProvider = challengeProvider;
            this.updateChallengeCombo = updateChallengeCombo;
            this.refreshCacheCommand = refreshCacheCommand;
        }

        /// <summary>
        /// UpdateChallengeCombo runs first, so the saved entity includes the current world ID, word
        /// count and timer values.
        /// </summary>
        public IPromise Execute()
        {
            return updateChallengeCombo.Execute()
                .Then(() =>
                {
                    // A challenge that needs revision keeps that state; any other state becomes
                    // IN_PROGRESS.
                    if (challengeProvider.CurrentUserChallenge.UserChallengeState !=
                        UserChallengeStates.NEED_REVISION)
                    {
                        challengeProvider.CurrentUserChallenge.UserChallengeState = UserChallengeStates.IN_PROGRESS;
                    }

                    // The save entity is built only after the challenge is updated, so it reflects
                    // those changes.
                    saveOperation.SaveEntity = saveFactory.Create();
                    return saveOperation.Send();
                })
                .Then(save =>
                {
                    UpdateIDs(save);

                    return refreshCacheCommand.Execute();
                });
        }

        private void UpdateIDs(SaveEntity save)
        {
            // A new user challenge gets its ID from the server here, so later saves refer to the
            // same record.
            challengeProvider.CurrentUserChallenge.ID = save.UserChallenge.ID;
        }
    }
}
