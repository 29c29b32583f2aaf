/*
 * How a trigger fires: on a click or by proximity.
 */
namespace TriggerSystem
{
    public enum TriggerType
    {
        Click,
        Proximity
    }
}
