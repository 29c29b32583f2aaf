/*
 * Shows a localized OK popup asking the user to refresh after a failed load; Construct must be
 * injected before Execute.
 */
using I2.Loc;
using UI;
using Zenject;

namespace MainMenu.Commands
{
    public class HandleFailedLoadCommand : global::Commands.ICommand
    {
        private IUIManager uiManager;

        [Inject]
        public void Construct(IUIManager uiManager)
        {
            this.uiManager = uiManager;
        }
        
        public void Execute()
        {
            // Show okay popup
            uiManager.ShowOkPopup((LocalizationManager.GetTranslation("Failed_Load_Please_Refresh")), UI.UIElements.Popup.BearPopUp.BearType.WriterAnimated);
        }
    }
}
