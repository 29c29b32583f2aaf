/*
 * Web exception command that shows a localized two-button popup after a failed save and either
 * pauses play or changes scene depending on the answer. The factory supplies the target GameScene,
 * and the container supplies the other dependencies.
 */
using Database;
using Events;
using I2.Loc;
using RSG;
using SceneChange;
using UI;
using UI.UIElements.Popup;
using UnityEngine;
using Utils;
using WorldEditing.Behavior;
using Zenject;
using IPromise = RSG.IPromise;

namespace Remote.ExceptionCommands.WorldEdit
{
    public class CantSaveChangeSceneCommand : IWebExceptionCommand
    {
        public class Factory : PlaceholderFactory<GameScene, CantSaveChangeSceneCommand> { }

        private readonly GameScene sceneID;
        private readonly IUIManager uiManager;
        private readonly PlayTimer playTimer;
        private readonly SceneChangeManager sceneChangeManager;

        public CantSaveChangeSceneCommand(GameScene sceneID, IUIManager uiManager, PlayTimer playTimer,
            SceneChangeManager sceneChangeManager)
        {
            this.sceneID = sceneID;
            this.uiManager = uiManager;
            this.playTimer = playTimer;
            this.sceneChangeManager = sceneChangeManager;
        }

        public bool ShouldDisplay(WebRequestException ex)
        {
            return true;
        }

        /// <summary>
        /// If the popup promise resolves, the play timer is paused. If it rejects with
        /// UserDenyException, the scene changes to sceneID with the flag true; any other rejection
        /// is only logged.
        /// </summary>
        public IPromise Execute(WebRequestException ex = null, WebExceptionButtons buttons = WebExceptionButtons.Close)
        {
            return
                uiManager.ShowTwoTxtBtnPopup(LocalizationManager.GetTranslation("Cant_save_change_scene"),
                        LocalizationManager.GetTranslation("Oui"),
                        LocalizationManager.GetTranslation("Non"), BearPopUp.BearType.None)
                    .Then(() => { playTimer.Paused = true; })
                    .Catch(exception =>
                    {
                        if (exception is UserDenyException)
                        {
                            sceneChangeManager.ChangeScene(sceneID, true);
                        }
                        else
                        {
                            Debug.LogException(exception);
                        }
                    });
        }
    }
}
