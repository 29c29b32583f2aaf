/*
 * Helpers that classify world objects by the interface they implement and place a trigger bubble
 * above an object. For an NPC with a Collider2D, the bubble height comes from the collider.
 * Otherwise it is the max y of GetSpriteRenderersBounds minus the object's own y.
 */
using UnityEngine;
using WorldObject;
using WorldObject.DecorationObject;
using WorldObject.NPCObject;

namespace Utils
{
    public static class WorldObjectUtils
    {
        public static float GetColliderHeight(this Collider2D collider, WorldObjectType objectType) =>
            objectType == WorldObjectType.Npc ? collider.bounds.size.y + collider.offset.y : collider.bounds.size.y;

        public static Vector3 GetTriggerBubblePos(this GameObject self, bool isNpc)
        {
            var collider = self.GetComponent<Collider2D>();
            var height = isNpc && collider != null
                ? collider.GetColliderHeight(WorldObjectType.Npc)
                : self.GetSpriteRenderersBounds().max.y - self.transform.position.y;
            return new Vector3(self.GetSpriteChildrenOffset().x, height);
        }

        public static WorldObjectType GetWorldObjectType(IWorldObject worldObject)
        {
            // Cases are checked in order, so an object that implements both interfaces counts as
            // Decoration, and anything else counts as Unique.
            switch (worldObject)
            {
                case IDecorationObject _:
                    return WorldObjectType.Decoration;
                case INPCObject _:
                    return WorldObjectType.Npc;
                default:
                    return WorldObjectType.Unique;
            }
        }
    }
}
