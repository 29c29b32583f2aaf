/*
 * Ends play mode once the user confirms. Execute pauses play, shows a localized yes/no popup and,
 * on yes, runs ExitPlayMode; a deny unpauses and other errors are logged. ExitPlayMode goes to the
 * main menu when the world is not the player's own or the challenge is waiting for validation,
 * completed or failed, and otherwise returns to the world editor with the current world and
 * challenge combo. Subclasses override ExitPlayMode and reach the challenge provider, scene
 * manager and main menu command through protected fields.
 */
using Commands.PromiseCommands.Interfaces;
using Database.Rules;
using Events;
using I2.Loc;
using RSG;
using SceneChange;
using UI;
using UI.UIElements.Popup;
using Utils;
using Worlds.Interfaces;

namespace PlayMode.Commands
{
    public class FinishPlayModeCommand : IPromiseCommand
    {
        protected readonly IChallengeProvider ChallengeProvider;
        protected readonly GoToMainMenuCommand MainMenuCommand;
        protected readonly SceneChangeManager SceneManager;
        private readonly IPlayModeManager playModeManager;
        private readonly PlayModeStateModel playModeState;
        private readonly IUIManager uiManager;
        private readonly IWorldModel worldModel;

        public FinishPlayModeCommand(IChallengeProvider challengeProvider, IPlayModeManager playModeManager,
            IWorldModel worldModel, SceneChangeManager sceneManager, IUIManager uiManager, PlayModeStateModel playModeState,
            GoToMainMenuCommand mainMenuCommand)
        {
            ChallengeProvider = challengeProvider;
            this.playModeManager = playModeManager;
            this.worldModel = worldModel;
            SceneManager = sceneManager;
            this.uiManager = uiManager;
            this.playModeState = playModeState;
            MainMenuCommand = mainMenuCommand;
        }

        public IPromise Execute()
        {
            playModeState.Paused = true;
            // Catch handles every rejection, so the returned promise passes no error on to the
            // caller.
            return uiManager.ShowYesNoPopup(LocalizationManager.GetTranslation("Stop_exploring_confirmation"),
                    BearPopUp.BearType.None)
                .Then(ExitPlayMode)
                .Catch(error =>
                {
                    switch (error)
                    {
                        case UserDenyException _:
                            // Only a deny unpauses; after yes the game stays paused while it
                            // leaves play mode.
                            playModeState.Paused = false;
                            break;
                        default:
                            UnityEngine.Debug.LogException(error);
                            break;
                    }
                });
        }

        protected virtual IPromise ExitPlayMode()
        {
            var userChallengeState = ChallengeProvider.CurrentUserChallenge.UserChallengeState;
            // Going back to the editor happens only for the player's own world whose challenge is
            // still open.
            if (!playModeManager.IsPlayersWorld ||
                userChallengeState == Constants.UserChallengeStates.WAITING_FOR_VALIDATION ||
                userChallengeState == Constants.UserChallengeStates.COMPLETED ||
                userChallengeState == Constants.UserChallengeStates.FAILED)
            {
                MainMenuCommand.Execute();
            }
            else
            {
                SceneManager.ChangeScene(GameScene.WorldEditor, worldModel, ChallengeProvider.CurrentChallengeCombo, true);
            }
            // Returns an already resolved promise once navigation has been started.
            return PromiseUtil.Resolve();
        }
    }
}
