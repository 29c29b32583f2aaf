/*
 * Writes its object to SelectedObject in the shared editing state model. The object comes from the
 * Factory's Create argument, and Zenject injects the state model.
 */
using Commands;
using WorldEditing.Models;
using WorldObject;
using Zenject;

namespace WorldEditing.Commands.ObjectControls
{
    public class SelectObjectCommand : ICommand
    {
        private readonly WEStateModel stateModel;
        private readonly IWorldObject worldObject;

        public SelectObjectCommand(IWorldObject worldObject, WEStateModel stateModel)
        {
            this.worldObject = worldObject;
            this.stateModel = stateModel;
        }

        public void Execute()
        {
            stateModel.SelectedObject = worldObject;
        }

        public class Factory : PlaceholderFactory<IWorldObject, SelectObjectCommand>
        {
        }
    }
}
