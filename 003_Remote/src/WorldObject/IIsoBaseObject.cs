/*
 * An isometric object whose base can be switched on and off.
 */
namespace WorldObject
{
    public interface IIsoBaseObject
    {
        bool BaseEnabled { get; set; }
    }
}
