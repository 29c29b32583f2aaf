/*
 * Contract for a decoration: a world object that can be lit, with chainable and walkable flags,
 * categories, its IsoObject, its model and a call to enable bulldozing.
 */
using System.Collections.Generic;
using Database.Metadata;
using Lights;

namespace WorldObject.DecorationObject
{
    public interface IDecorationObject : IWorldObject, ILightable
    {
        bool IsChainable { get; }
        bool IsWalkable { get; }
        IsoTools.IsoObject IsoObject { get; }
        List<Category> Categories { get; }

        DecorationObjectModel GetModel();
        void EnableBulldozing();
    }
}
