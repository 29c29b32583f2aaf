/*
 * Ends revision mode: it keeps the base class's confirmation popup but, on yes, first saves the
 * current user challenge through UpdateUserChallengeCommand and then goes to the main menu, never
 * to the editor.
 */
using Database.Rules;
using RSG;
using SceneChange;
using UI;
using UnityEngine;
using Worlds.Interfaces;

namespace PlayMode.Commands
{
    public class FinishRevisionModeCommand : FinishPlayModeCommand
    {
        private readonly UpdateUserChallengeCommand updateUserChallengeCommand;

        public FinishRevisionModeCommand(IChallengeProvider challengeProvider, IPlayModeManager playModeManager,
            IWorldModel worldModel, SceneChangeManager sceneManager, IUIManager uiManager, PlayModeStateModel playModeState,
            GoToMainMenuCommand mainMenuCommand, UpdateUserChallengeCommand updateUserChallengeCommand) :
            base(challengeProvider, playModeManager, worldModel, sceneManager, uiManager, playModeState, mainMenuCommand)
        {
            this.updateUserChallengeCommand = updateUserChallengeCommand;
        }

        protected override IPromise ExitPlayMode()
        {
            // If the save fails, the error is logged and the main menu command does not run.
            return updateUserChallengeCommand.Execute().Then(() =>
            {
                MainMenuCommand.Execute();
            }).Catch(Debug.LogException);
        }
    }
}
