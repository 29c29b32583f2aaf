/*
 * Creates a new object from the same prefab metadata as the given one, on the active sub-world:
 * NPCs go through AddNPC and anything else through AddDecorationObject.
 * PreUserObjectCreationCommand is asked first, and if it returns false the command resolves
 * without creating anything. Only the original's PrefabId is used. Once the world delivers the new
 * object, it becomes the selected object and is highlighted.
 */
using Commands.PromiseCommands.Interfaces;
using Database;
using Database.Metadata;
using RSG;
using Utils;
using WorldEditing.Models;
using WorldObject;
using WorldObject.NPCObject;
using Worlds.Interfaces;
using Zenject;

namespace WorldEditing.Commands.ObjectControls
{
    public class DuplicateObjectCommand : IPromiseCommand
    {
        private readonly MetadataManager metadataManager;
        private readonly PreUserObjectCreationCommand preUserObjectCreation;
        private readonly WEStateModel stateModel;
        private readonly IWorld world;
        private readonly IWorldObject worldObject;

        public DuplicateObjectCommand(IWorldObject worldObject, IWorld world, WEStateModel stateModel,
            MetadataManager metadataManager, PreUserObjectCreationCommand preUserObjectCreation)
        {
            this.worldObject = worldObject;
            this.world = world;
            this.stateModel = stateModel;
            this.metadataManager = metadataManager;
            this.preUserObjectCreation = preUserObjectCreation;
        }

        public IPromise Execute()
        {
            IPromise<IWorldObject> copy;
            // Any object that isn't an INPCObject has its metadata looked up as
            // DecorationObjectMetadata.
            if (worldObject is INPCObject)
            {
                var metadata = metadataManager.GetMetadata<NPCMetadata>(worldObject.PrefabId);
                // A refused creation returns an already resolved promise, so to the caller it
                // looks the same as a finished duplicate.
                if (!preUserObjectCreation.Execute(metadata)) return PromiseUtil.Resolve();
                // The Then widens the typed promise to IPromise<IWorldObject>, so both branches
                // share the continuation below.
                copy = world.ActiveSubWorld.AddNPC(metadata).Then(npc => (IWorldObject) npc);
            }
            else
            {
                var metadata = metadataManager.GetMetadata<DecorationObjectMetadata>(worldObject.PrefabId);
                if (!preUserObjectCreation.Execute(metadata)) return PromiseUtil.Resolve();
                copy = world.ActiveSubWorld.AddDecorationObject(metadata).Then(decoration => (IWorldObject) decoration);
            }

            // Selection and highlighting run only if the world's promise resolves; a rejection
            // passes through to the caller.
            return copy.Then(newObject =>
            {
                stateModel.SelectedObject = newObject;
                newObject.HighlightObject();
            });
        }

        public class Factory : PlaceholderFactory<IWorldObject, DuplicateObjectCommand>
        {
        }
    }
}
