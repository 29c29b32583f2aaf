/*
 * The kinds of world object: decoration, NPC or unique.
 */
namespace WorldObject
{
    public enum WorldObjectType
    {
        Decoration,
        Npc,
        Unique
    }
}
