/*
 * Deletes an object in three synchronous steps: removing it from the active sub-world, telling it
 * to trash itself, then disposing it. Because all the work is done at once, the returned promise
 * is already resolved.
 */
using Commands.PromiseCommands.Interfaces;
using RSG;
using Utils;
using WorldObject;
using Worlds.Interfaces;
using Zenject;

namespace WorldEditing.Commands.ObjectControls
{
    public class TrashObjectCommand : IPromiseCommand
    {
        private readonly IWorld world;
        private readonly IWorldObject worldObject;

        public TrashObjectCommand(IWorldObject worldObject, IWorld world)
        {
            this.worldObject = worldObject;
            this.world = world;
        }

        public IPromise Execute()
        {
            world.ActiveSubWorld.RemoveWorldObject(worldObject);
            worldObject.Trash();
            worldObject.Dispose();
            return PromiseUtil.Resolve();
        }

        public class Factory : PlaceholderFactory<IWorldObject, TrashObjectCommand>
        {
        }
    }
}
