/*
 * Distinguishes the two kinds of world that worlds and world models report.
 */
namespace Worlds.Data
{
    public enum WorldType
    {
        StudentWorld,
        WorldEditWorld
    }
}
