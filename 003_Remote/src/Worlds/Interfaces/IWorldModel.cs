/*
 * Declares the data kept for a world: ID, owner, version, type, public flag, island size,
 * description, name, subworld models and IDs, and the active subworld. ToEntity and FromEntity
 * convert it to and from the WorldEntity data model, and a change event is declared for the Public
 * flag.
 */
using System;
using System.Collections.Generic;
using Remote.WebServices.Responses.DataModels;
using Worlds.Data;
using Worlds.Models;

namespace Worlds.Interfaces
{
    public interface IWorldModel
    {
        event EventHandler PublicChangedEvent;

        WorldType WorldType { get; }
        bool Public { get; set; }
        SubWorldSize IslandType { get; set; }
        string Description { get; set; }
        bool Loaded { get; }
        int ID { get; }
        int UserID { get; }
        float Version { get; }
        ISubWorld ActiveSubworld { get; set; }
        List<int> SubWorldIDs { get; }
        List<SubWorldModel> SubWorlds { get; set; }
        string Name { get; set; }

        WorldEntity ToEntity();
        void FromEntity(WorldEntity entity);
    }
}
