/*
 * Demo world save. It writes the active subworld's content into its model and moves the current
 * user challenge to IN_PROGRESS unless it needs revision. It then saves the text entries for the
 * active subworld's ID and returns that promise.
 */
using Commands.PromiseCommands.Interfaces;
using Constants;
using Database.Rules;
using RSG;
using TextManagement;
using Utils;
using Worlds.Interfaces;
using WorldEditing.Commands;

namespace Demo.Command
{
	public class DemoSaveWorldCommand : ISaveWorldCommand
	{
		private readonly IWorld world;
		private readonly IChallengeProvider challengeProvider;
		private readonly ITextEntryManager textEntryManager;

		public DemoSaveWorldCommand(IWorld world, IChallengeProvider challengeProvider, ITextEntryManager textEntryManager)
		{
			this.world = world;
			this.challengeProvider = challengeProvider;
			this.textEntryManager = textEntryManager;
		}

		public IPromise Execute()
		{
			// Content is applied first, so the model is current before any save.
			world.ActiveSubWorld.ApplyContentToModel();

			// NEED_REVISION is kept; every other state, NEW included, becomes IN_PROGRESS.
			if (challengeProvider.CurrentUserChallenge.UserChallengeState != UserChallengeStates.NEED_REVISION)
			{
				challengeProvider.CurrentUserChallenge.UserChallengeState = UserChallengeStates.IN_PROGRESS;
			}

			return textEntryManager.SaveTextEntries(world.ActiveSubWorld.ID);
		}
	}
}
