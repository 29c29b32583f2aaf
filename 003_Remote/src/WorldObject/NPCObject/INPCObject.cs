/*
 * A world object that exposes its NPCObjectModel and is advanced by Tick.
 */
namespace WorldObject.NPCObject
{
    public interface INPCObject : IWorldObject
    {
        NPCObjectModel GetModel();
        void Tick();
    }
}
