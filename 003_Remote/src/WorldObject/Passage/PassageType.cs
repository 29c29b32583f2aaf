/*
 * Enumerates four passage kinds; SubWorldSW and SubWorldNE share the values of Intro and Outro.
 */
namespace WorldObject.Passage
{
    public enum PassageType
    {
        Entrance,
        Intro,
        Outro,
        Exit,
        SubWorldSW = Intro,
        SubWorldNE = Outro
    }
}
