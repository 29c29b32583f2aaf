/*
 * Cancels the pending edit of one world object and resets the editor's selection and changed-state
 * flags.
 */
using Commands;
using Zenject;
using WorldEditing.Models;
using WorldObject;

namespace WorldEditing.Commands.ObjectControls
{
    public class CancelObjectCommand : ICommand
    {
        private readonly WEStateModel stateModel;
        private readonly IWorldObject worldObject;

        public CancelObjectCommand(IWorldObject worldObject, WEStateModel stateModel)
        {
            this.worldObject = worldObject;
            this.stateModel = stateModel;
        }

        public void Execute()
        {
            // Both branches cancel the edit, but an object that was never saved is also disposed,
            // since nothing saved stands behind it.
            if (worldObject.IsSaved)
            {
                worldObject.Cancel();
            }
            else
            {
                worldObject.Cancel();
                worldObject.Dispose();
            }

            // The selection is cleared only if it points at this object, so a different selected
            // object is left alone.
            if (stateModel.SelectedObject == worldObject)
            {
                stateModel.SelectedObject = null;
            }

            stateModel.HasStateChanged = false;
        }

        /// <summary>
        /// Zenject factory that creates the command for the world object passed to Create.
        /// </summary>
        public class Factory : PlaceholderFactory<IWorldObject, CancelObjectCommand>
        {
        }
    }
}
