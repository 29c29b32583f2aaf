/*
 * Exposes the WorldEditWorld enum value as a named compile-time constant.
 */
using Worlds.Data;

namespace Constants
{
    public static class WorldTypes
    {
        public const WorldType WORLD_EDIT_WORLD = WorldType.WorldEditWorld;
    }
}
