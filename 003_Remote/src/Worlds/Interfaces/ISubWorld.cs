/*
 * Declares one subworld of a world: its light style, BP values, player character, intro passage
 * and world objects keyed by Guid, plus operations to load, save and edit it. Load, Save,
 * ApplyEnvironment and the add methods return RSG promises, so callers chain on completion instead
 * of waiting. The add methods resolve with the created decoration or NPC object, and each has an
 * overload without a position.
 */
using System;
using System.Collections.Generic;
using Database.Metadata;
using RSG;
using UnityEngine;
using WorldObject;
using WorldObject.DecorationObject;
using WorldObject.NPCObject;
using WorldObject.Passage;
using WorldObject.Player;

namespace Worlds.Interfaces
{
    public interface ISubWorld : IDisposable
    {
        Data.LightStyle LightStyle { get; }
        int BpValue { get; set; }
        IPlayerCharacter PlayerCharacter { get; }
        IPassage IntroPassage { get; }
        int BpValueAtLaunch { get; }
        int ID { get; }
        string Name { get; }
        IDictionary<Guid, IWorldObject> WorldObjects { get; }

        IPromise Load();
        IPromise Save();
        void ApplyContentToModel();
        IPromise<IDecorationObject> AddDecorationObject(DecorationObjectMetadata metadata);
        IPromise<IDecorationObject> AddDecorationObject(DecorationObjectMetadata metadata, Vector2 position);
        IPromise<INPCObject> AddNPC(NPCMetadata metadata);
        IPromise<INPCObject> AddNPC(NPCMetadata metadata, Vector2 position);
        void AddWorldObject(IWorldObject worldObject);
        void RemoveWorldObject(IWorldObject worldObject);
        void OpenAllTriggersPanel();
        IPromise ApplyEnvironment(int entityId);
    }
}
