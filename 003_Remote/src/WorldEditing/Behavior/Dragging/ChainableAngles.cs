/*
 * Named angle sets, with None as -1 and the rest numbered from 0, starting at All.
 */
namespace WorldEditing.Behavior.Dragging
{
    public enum ChainableAngles
    {
        None = -1,
        All,
        AllButNorthWest,
        AllButSouthEast,
        Straight,
        OnlyNorth,
        OnlySouth,
        OnlyEast,
        OnlyWest,
        EndNorth,
        EndSouth
    }
}
