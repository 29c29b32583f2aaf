/*
 * Decides whether the user may place a priced object, using the optional write-as-you-build
 * controller.
 */
using Database.Metadata;
using UI;
using UI.UIElements.Popup;
using WorldEditing.WriteAsYouBuild;
using Zenject;

namespace WorldEditing.Commands
{
    public class PreUserObjectCreationCommand
    {
        private readonly IUIManager uiManager;
        private readonly WriteAsYouBuildController writeAsYouBuildController;

        /// <summary>
        /// The controller is optional; when it is not bound, every placement is allowed.
        /// </summary>
        public PreUserObjectCreationCommand(IUIManager uiManager,
            [InjectOptional] WriteAsYouBuildController writeAsYouBuildController)
        {
            this.uiManager = uiManager;
            this.writeAsYouBuildController = writeAsYouBuildController;
        }

        public bool Execute(IPriced metadata)
        {
            if (writeAsYouBuildController == null)
            {
                return true;
            }

            // CanPlaceAsset is given the object's price; when it refuses, a popup asks the user to
            // write more and placement is denied.
            if (!writeAsYouBuildController.CanPlaceAsset(metadata.Price))
            {
                uiManager.ShowOkPopup(I2.Loc.LocalizationManager.GetTranslation("WriteMoreBeforePlacingObject"), BearPopUp.BearType.OldAnimated, false);
                return false;
            }

            return true;
        }
    }
}
