/*
 * Data for a subworld button: its ID, name and order position.
 */
namespace Worlds.Interfaces
{
    public interface ISubworldButtonModel
    {
        int ID { get; }
        string Name { get; }
        int OrderPosition { get; }
    }
}
