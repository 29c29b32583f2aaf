/*
 * Asks the user to confirm deleting the subworld whose ID is in ToDeleteId, and has the subworld
 * panel model delete it once the user agrees.
 */
using Commands;
using UI;
using UI.UIElements.Popup;
using Worlds.Interfaces;
using WorldEditing.UIElements.Subworld;
using I2.Loc;
using Zenject;

namespace WorldEditing.Commands
{
    public class DeleteSubworldCommand : ICommand
    {
        private readonly IWorld world;
        private readonly SubWorldPanelModel model;
        private readonly IUIManager uiManager;

        /// <summary>
        /// Must be set before Execute; it is compared with the active subworld's ID and then handed
        /// to the model.
        /// </summary>
        public int ToDeleteId { get; set; }

        [Inject]
        public DeleteSubworldCommand(IWorld world, SubWorldPanelModel model, IUIManager uiManager)
        {
            this.model = model;
            this.uiManager = uiManager;
            this.world = world;
        }

        public void Execute()
        {
            // The subworld that is open right now can't be deleted, so an OK popup explains this
            // and the command stops.
            if (ToDeleteId == world.ActiveSubWorld.ID)
            {
                uiManager.ShowOkPopup(LocalizationManager.GetTranslation("Cannot_Delete_Current_SubWorld"), BearPopUp.BearType.Builder);
                return;
            }

            // The deletion runs only in the Then callback, once the yes/no popup's promise
            // resolves.
            uiManager.ShowYesNoPopup(LocalizationManager.GetTranslation("Confirm_SubWorld_Deletion"), BearPopUp.BearType.Writer, true)
                .Then(() => model.DeleteSubworld(ToDeleteId));
        }
    }
}
