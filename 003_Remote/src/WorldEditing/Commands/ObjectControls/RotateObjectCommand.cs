/*
 * A command that calls Rotate on the object it was created for; Zenject's Factory supplies that
 * object through Create.
 */
using Commands;
using WorldObject;
using Zenject;

namespace WorldEditing.Commands.ObjectControls
{
    public class RotateObjectCommand : ICommand
    {
        private readonly IWorldObject worldObject;

        public RotateObjectCommand(IWorldObject worldObject)
        {
            this.worldObject = worldObject;
        }

        public void Execute()
        {
            worldObject.Rotate();
        }

        public class Factory : PlaceholderFactory<IWorldObject, RotateObjectCommand>
        {
        }
    }
}
