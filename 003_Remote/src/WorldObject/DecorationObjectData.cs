/*
 * Inspector flags for a decoration, marking it chainable or NPC; Start stamps the object type as
 * Decoration.
 */
using UnityEngine;
using WorldObject.Base;

namespace WorldObject
{
    public class DecorationObjectData : BaseWorldObjectData
    {
        public bool IsChainable;

        public bool IsNPC;

        public void Start()
        {
            ObjectType = WorldObjectType.Decoration;
        }
    }
}
