/*
 * Sends the current user challenge to the web service for the current player, then refreshes the
 * cache; the returned promise settles after the refresh command's promise does.
 */
using Commands.PromiseCommands;
using Commands.PromiseCommands.Interfaces;
using Database.Rules;
using RSG;
using Remote.WebServices.Operations;
using Users.Interfaces;

namespace PlayMode.Commands
{
    public class UpdateUserChallengeCommand : IPromiseCommand
    {
        private readonly IChallengeProvider challengeProvider;
        private readonly IPlayer player;
        private readonly RefreshCacheCommand refreshCacheCommand;
        private readonly IUpdateUserChallengeOperation updateUserChallengeOperation;

        public UpdateUserChallengeCommand(IChallengeProvider challengeProvider, IPlayer player,
            RefreshCacheCommand refreshCacheCommand, IUpdateUserChallengeOperation updateUserChallengeOperation)
        {
            this.challengeProvider = challengeProvider;
            this.player = player;
            this.refreshCacheCommand = refreshCacheCommand;
            this.updateUserChallengeOperation = updateUserChallengeOperation;
        }

        public IPromise Execute()
        {
            // The operation takes its input through properties, so both must be set before Send.
            updateUserChallengeOperation.UserID = player.ID;
            updateUserChallengeOperation.UserChallengeEntity = challengeProvider.CurrentUserChallenge;
            // The challenge returned by the service is not used; fresh data comes from the cache
            // refresh.
            return updateUserChallengeOperation.Send().Then(userChallenge => refreshCacheCommand.Execute());
        }
    }
}
