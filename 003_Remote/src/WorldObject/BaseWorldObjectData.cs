/*
 * Plain fields for a world object: whether it can be walked on, its type and its price.
 */
using Database.Metadata;

namespace WorldObject
{
    public class BaseWorldObjectData : ConvertToMetaObject
    {
        public bool IsWalkable;

        public WorldObjectType ObjectType;

        public int Price;
    }
}
