/*
 * Sizes a world model reports as its IslandType; NotSpecified is the zero default.
 */
namespace Worlds.Data
{
    public enum SubWorldSize
    {
        NotSpecified,
        Small,
        Big
    }
}
