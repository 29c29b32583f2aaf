/*
 * Saves the world, then runs the quit command. If the save fails, a localized two-button popup
 * asks whether to quit anyway. The original save error is logged in that case as well.
 */
using Commands;
using UnityEngine;
using UnityEngine.EventSystems;
using WorldEditing.Commands;
using Zenject;

namespace UI.UIElements.Buttons
{
    public class SaveAndQuitButton : MonoBehaviour, IPointerClickHandler
    {
        private QuitGameCommand quitCommand;
        private ISaveWorldCommand saveWorldCommand;
        private IUIManager uiManager;

        [Inject]
        public void Construct(ISaveWorldCommand saveWorldCommand, IUIManager uiManager, QuitGameCommand quitCommand)
        {
            this.saveWorldCommand = saveWorldCommand;
            this.uiManager = uiManager;
            this.quitCommand = quitCommand;
        }

//// Event Handlers

        public void OnPointerClick(PointerEventData eventData)
        {
            saveWorldCommand
                .Execute()
                .Then(() => quitCommand.Execute())
                .Catch(error =>
                {
                    // The quit command runs only if the popup's promise resolves; a rejection is
                    // just logged.
                    uiManager
                        .ShowTwoTxtBtnPopup(I2.Loc.LocalizationManager.GetTranslation("Cant_save_quit_game"),
                            I2.Loc.LocalizationManager.GetTranslation("Oui"),
                            I2.Loc.LocalizationManager.GetTranslation("Non"))
                        .Then(() => quitCommand.Execute())
                        .Catch(Debug.LogException);

                    Debug.LogException(error);
                });
        }
    }
}
