/*
 * Saves the world, then logs out. If the save fails, a localized two-button popup asks whether to
 * log out anyway. The original save error is logged in that case as well.
 */
using Remote;
using UnityEngine;
using UnityEngine.EventSystems;
using WorldEditing.Commands;
using Zenject;

namespace UI.UIElements.Buttons
{
    public class SaveAndLogoutButton : MonoBehaviour, IPointerClickHandler
    {
        private ILoginManager loginManager;
        private ISaveWorldCommand saveWorldCommand;
        private IUIManager uiManager;

        [Inject]
        public void Construct(ISaveWorldCommand saveWorldCommand, IUIManager uiManager, ILoginManager loginManager)
        {
            this.saveWorldCommand = saveWorldCommand;
            this.uiManager = uiManager;
            this.loginManager = loginManager;
        }

//// Event Handlers

        public void OnPointerClick(PointerEventData eventData)
        {
            saveWorldCommand
                .Execute()
                .Then(() => { loginManager.Logout(); })
                .Catch(error =>
                {
                    // Logout runs only if the popup's promise resolves; a rejection is just
                    // logged.
                    uiManager
                        .ShowTwoTxtBtnPopup(I2.Loc.LocalizationManager.GetTranslation("Cant_save_logout"),
                            I2.Loc.LocalizationManager.GetTranslation("Oui"),
                            I2.Loc.LocalizationManager.GetTranslation("Non"))
                        .Then(() => { loginManager.Logout(); })
                        .Catch(Debug.LogException);

                    Debug.LogException(error);
                });
        }
    }
}
