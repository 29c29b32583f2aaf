/*
 * Contract for spawning and tracking scene objects. The generators build decoration objects, NPCs,
 * static objects, passages and passage blockers from a model or from metadata, and each returns a
 * promise. Callers read three read-only dictionaries keyed by Guid, and the list methods add one
 * object, delete one, or delete all.
 */
using System;
using System.Collections.ObjectModel;
using Database.Metadata;
using IsoTools;
using RSG;
using WorldObject;
using WorldObject.DecorationObject;
using WorldObject.NPCObject;
using WorldObject.Passage;

namespace SceneObjectManagement
{
    public interface ISceneObjectManager
    {
        ReadOnlyDictionary<Guid, IDecorationObject> DecorationObjects { get; }
        ReadOnlyDictionary<Guid, INPCObject> NPCs { get; }
        ReadOnlyDictionary<Guid, IWorldObject> WorldObjects { get; }

        IPromise<IDecorationObject> GenerateDecorationObject(DecorationObjectModel model);
        IPromise<IDecorationObject> GenerateDecorationObject(DecorationObjectMetadata metadata);
        IPromise<IsoObject> GenerateStaticObject(IMetadata metadata);
        IPromise<INPCObject> GenerateNPC(NPCObjectModel model);
        IPromise<INPCObject> GenerateNPC(NPCMetadata metadata);
        IPromise<IPassage> GeneratePassage(UniqueObjectMetadata metadata, PassageType type);
        IPromise<IsoObject> GeneratePassageBlocker(UniqueObjectMetadata metadata);
        void AddToObjectList(IWorldObject worldObject);
        void DeleteFromList(IWorldObject worldObject);
        void DeleteAll();
    }
}
