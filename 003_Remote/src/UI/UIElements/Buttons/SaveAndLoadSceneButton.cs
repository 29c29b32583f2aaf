/*
 * On click, blocks the UI, cancels any object selected in the world editor, and saves the world.
 * On success it unblocks the UI and changes to SceneId, passing the world model, the current
 * challenge combo and the active subworld's ID, then pauses the play timer. On failure it unblocks
 * the UI and uses a CantSaveChangeSceneCommand for the same scene: the command is either handed to
 * the web exception popup or run directly. The timer is then unpaused, since the scene stays as it
 * is.
 */
using Database.Rules;
using Events;
using Remote;
using Remote.ExceptionCommands.WorldEdit;
using Remote.WebServices.Responses.MixedEntities;
using SceneChange;
using UI.BlockUI;
using UnityEngine;
using UnityEngine.EventSystems;
using WorldEditing.Behavior;
using WorldEditing.Commands;
using WorldEditing.Commands.ObjectControls;
using WorldEditing.Models;
using Worlds.Interfaces;
using Zenject;

namespace UI.UIElements.Buttons
{
    public class SaveAndLoadSceneButton : MonoBehaviour, IPointerClickHandler
    {
        /// <summary>
        /// Serialized scene to load; it is also passed to the cant-save command when the save
        /// fails.
        /// </summary>
        [SerializeField] public SceneChange.GameScene SceneId;

        private CantSaveChangeSceneCommand.Factory cantSaveCommandFactory;
        private IChallengeProvider challengeProvider;
        private PlayTimer playTimer;
        private ISaveWorldCommand saveWorldCommand;
        private SceneChangeManager sceneChangeManager;
        private UIShieldManager uiShield;
        private IWebExceptionHandler webExceptionHandler;
        private IWorldModel worldModel;
        private CancelObjectCommand.Factory cancelObjectCommandFactory;
        private WEStateModel weStateModel;

        [Inject]
        public void Construct(SceneChangeManager sceneChangeManager, IChallengeProvider challengeProvider,
            UIShieldManager uiShield, ISaveWorldCommand saveWorldCommand,
            PlayTimer playTimer, IWorldModel worldModel, IWebExceptionHandler webExceptionHandler,
            WEStateModel weStateModel,
            CancelObjectCommand.Factory cancelObjectCommandFactory,
            CantSaveChangeSceneCommand.Factory cantSaveCommandFactory)
        {
            this.sceneChangeManager = sceneChangeManager;
            this.challengeProvider = challengeProvider;
            this.saveWorldCommand = saveWorldCommand;
            this.playTimer = playTimer;
            this.worldModel = worldModel;
            this.uiShield = uiShield;
            this.webExceptionHandler = webExceptionHandler;
            this.weStateModel = weStateModel;
            this.cancelObjectCommandFactory = cancelObjectCommandFactory;
            this.cantSaveCommandFactory = cantSaveCommandFactory;
        }

//// Event Handlers

        public void OnPointerClick(PointerEventData eventData)
        {
            uiShield.BlockUi();
            if (weStateModel.SelectedObject != null)
                cancelObjectCommandFactory.Create(weStateModel.SelectedObject).Execute();
            saveWorldCommand
                .Execute()
                .Then(() =>
                {
                    uiShield.UnblockUi();
                    sceneChangeManager.ChangeScene(SceneId,
                        worldModel, challengeProvider.CurrentChallengeCombo, worldModel.ActiveSubworld.ID);
                    playTimer.Paused = true;
                })
                .Catch(error =>
                {
                    uiShield.UnblockUi();
                    // A server WebRequestException opens the web exception display with Close and
                    // Logout buttons and the cant-save command attached. Any other error runs that
                    // command directly, with no exception and Close as the button.
                    if (error is WebRequestException serverError)
                        webExceptionHandler.DisplayWebRequestException(serverError,
                            WebExceptionButtons.Close | WebExceptionButtons.Logout,
                            cantSaveCommandFactory.Create(SceneId));
                    else
                        cantSaveCommandFactory.Create(SceneId).Execute(null, WebExceptionButtons.Close);

                    // Unpausing here keeps the timer running after a failed save, because no scene
                    // change takes place.
                    playTimer.Paused = false;
                    Debug.LogException(error);
                });
        }
    }
}
