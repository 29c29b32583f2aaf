/*
 * Confirms a placed object. If the object accepts its current position, it is added to the active
 * sub-world, the selection is cleared and the state-changed flag is reset; otherwise nothing
 * changes. The Factory's Create argument supplies the object, and Zenject injects the state model
 * and the world.
 */
using Commands;
using WorldEditing.Models;
using WorldObject;
using Worlds.Interfaces;
using Zenject;

namespace WorldEditing.Commands.ObjectControls
{
    public class ConfirmObjectCommand : ICommand
    {
        private readonly WEStateModel stateModel;
        private readonly IWorld world;
        private readonly IWorldObject worldObject;

        public ConfirmObjectCommand(IWorldObject worldObject, WEStateModel stateModel, IWorld world)
        {
            this.worldObject = worldObject;
            this.stateModel = stateModel;
            this.world = world;
        }

        public void Execute()
        {
            if (!worldObject.TryConfirmPosition())
            {
                return;
            }

            world.ActiveSubWorld.AddWorldObject(worldObject);
            stateModel.SelectedObject = null;
            stateModel.HasStateChanged = false;
        }

        public class Factory : PlaceholderFactory<IWorldObject, ConfirmObjectCommand>
        {
        }
    }
}
