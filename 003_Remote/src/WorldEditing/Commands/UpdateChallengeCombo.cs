/*
 * Gets the current user challenge ready for saving. It refreshes the challenge and the user
 * challenge from the challenge provider, then copies the world ID, word count and, when present,
 * build-point count and elapsed time into the challenge data.
 */
using Commands.PromiseCommands.Interfaces;
using Database.Rules;
using Remote.WebServices.Responses.MixedEntities;
using RSG;
using Utils;
using WorldEditing.Behavior;
using Worlds.Interfaces;
using WorldEditing.WriteAsYouBuild;
using Zenject;

namespace WorldEditing.Commands
{
    public class UpdateChallengeCombo : IPromiseCommand
    {
        private readonly PlayTimer playTimer;
        private readonly IWorld world;
        private readonly WriteAsYouBuildModel writeAsYouBuildModel;
        private readonly IChallengeProvider challengeProvider;

        public UpdateChallengeCombo(PlayTimer playTimer, IWorld world, IChallengeProvider challengeProvider,
            [InjectOptional] WriteAsYouBuildModel writeAsYouBuildModel)
        {
            this.playTimer = playTimer;
            this.world = world;
            this.writeAsYouBuildModel = writeAsYouBuildModel;
            this.challengeProvider = challengeProvider;
        }

        public IPromise Execute()
        {
            // The challenge is updated first; the user challenge is updated only when its ID is 0
            // or more, and otherwise that step resolves at once.
            return challengeProvider.UpdateChallenge()
                .Then(() => challengeProvider.CurrentUserChallenge.ID >= 0 ? challengeProvider.UpdateUserChallenge() : PromiseUtil.Resolve())
                .Then(() =>
                {
                    challengeProvider.CurrentUserChallenge.WorldID = world.ID;
                    // The write-as-you-build model is optional, so the build-point count is
                    // written only when it is bound.
                    if (writeAsYouBuildModel != null)
                    {
                        challengeProvider.CurrentUserChallenge.Data.BuildPointCount = writeAsYouBuildModel.BpCount;
                    }

                    // Elapsed time is recorded only for timed play, meaning a finite
                    // TimeRemaining; it is cut down to whole units by the int cast.
                    if (playTimer.TimeRemaining < float.PositiveInfinity)
                    {
                        challengeProvider.CurrentUserChallenge.Data.TimePassed = (int)playTimer.TimePassed;
                    }

                    challengeProvider.CurrentUserChallenge.Data.WordCount = world.WordCount;
                });
        }
    }
}
