/*
 * Hands the current challenge in for validation. It pauses autosave, refreshes the challenge data,
 * logs an analytics event with the word count, marks the challenge as waiting for validation with
 * any validation errors, and saves. It then refreshes the cache, shows a congratulation popup and
 * returns to the main menu. Cleanup in Finally restarts autosave and clears the error lists;
 * failures are logged, and web request failures are also shown to the user with a retry command.
 */
using System.Collections.Generic;
using Analytics;
using Commands;
using Commands.PromiseCommands;
using Commands.PromiseCommands.Interfaces;
using Constants;
using Database.Rules;
using Database.Rules.Prerequisites;
using Remote;
using Remote.ExceptionCommands;
using Remote.WebServices.Operations;
using Remote.WebServices.Responses.MixedEntities;
using RSG;
using SceneChange;
using UI;
using UI.UIElements.Popup;
using UnityEngine;
using Utils;
using WorldEditing.Behavior;
using WorldEditing.Managers;
using Worlds.Interfaces;
using Zenject;

namespace WorldEditing.Commands
{
    public class SendToTeacherCommand : ISendToTeacherCommand
    {
        private readonly IAnalyticsManager analyticsManager;
        private readonly AutoSaveManager autoSaveManager;
        private readonly IChallengeProvider challengeProvider;
        private readonly FailLoadRetryCommand failLoadRetryCommand;
        private readonly RefreshCacheCommand refreshCacheCommand;
        private readonly SaveEntity.Factory saveFactory;
        private readonly ISaveOperation saveOperation;
        private readonly SceneChangeManager sceneChange;
        private readonly IUIManager uiManager;
        private readonly UpdateChallengeCombo updateChallengeCombo;
        private readonly IWebExceptionHandler webExceptionHandler;
        private readonly IWorld world;

        public SendToTeacherCommand(
            IAnalyticsManager analyticsManager,
            IWorld world,
            SceneChangeManager sceneChange,
            IUIManager uiManager,
            ISaveOperation saveOperation,
            UpdateChallengeCombo updateChallengeCombo,
            SaveEntity.Factory saveFactory,
            AutoSaveManager autoSaveManager,
            IWebExceptionHandler webExceptionHandler,
            FailLoadRetryCommand failLoadRetryCommand,
            IChallengeProvider challengeProvider,
            RefreshCacheCommand refreshCacheCommand
        )
        {
            this.analyticsManager = analyticsManager;
            this.world = world;
            this.saveFactory = saveFactory;
            this.autoSaveManager = autoSaveManager;
            this.webExceptionHandler = webExceptionHandler;
            this.failLoadRetryCommand = failLoadRetryCommand;
            this.updateChallengeCombo = updateChallengeCombo;
            this.sceneChange = sceneChange;
            this.uiManager = uiManager;
            this.saveOperation = saveOperation;
            this.challengeProvider = challengeProvider;
            this.refreshCacheCommand = refreshCacheCommand;
            ValidationErrors = new List<ValidationResult>();
        }

        public IPromise Execute()
        {
            // Autosave is paused so that it does not save while the hand-in is under way; Finally
            // restarts it.
            autoSaveManager.Pause();
            return updateChallengeCombo.Execute()
                .Then(() =>
                {
                    analyticsManager.SendCustomEvent("HandInChallenge", new Dictionary<string, object>
                    {
                        {"ChallengeWordCount", world.WordCount}
                    });
                    // Unlike a normal save, the state is set to waiting-for-validation whatever it
                    // was before.
                    challengeProvider.CurrentUserChallenge.UserChallengeState =
                        UserChallengeStates.WAITING_FOR_VALIDATION;
                    // The caller fills ValidationErrors before Execute; here they are attached to
                    // the challenge so that they are part of the save.
                    challengeProvider.CurrentUserChallenge.ValidationErrors = ValidationErrors;
                    saveOperation.SaveEntity = saveFactory.Create();
                    return saveOperation.Send();
                })
                .Then(save => refreshCacheCommand.Execute())
                .Then(() => uiManager.ShowCongratsBearPopUp(I2.Loc.LocalizationManager.GetTranslation("challengeSent")))
                .Finally(() =>
                {
                    autoSaveManager.Unpause();
                    ValidationErrors.Clear();
                    challengeProvider.CurrentUserChallenge.ValidationErrors.Clear();
                })
                .Then(() => sceneChange.ChangeScene(GameScene.MainMenu, true))
                .Catch(ex =>
                {
                    Debug.LogException(ex);
                    var webExceptionException = ex as Events.WebRequestException;
                    if (webExceptionException != null)
                    {
                        webExceptionHandler.DisplayWebRequestException(webExceptionException,
                            WebExceptionButtons.Close, failLoadRetryCommand);
                    }
                });
        }

        /// <summary>
        /// Set up as an empty list in the constructor and cleared after each Execute.
        /// </summary>
        public IList<ValidationResult> ValidationErrors { get; set; }
    }
}
