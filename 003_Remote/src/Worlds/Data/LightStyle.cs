/*
 * Lists the two light styles a subworld reports: day and night.
 */
namespace Worlds.Data
{
    public enum LightStyle
    {
        Day,
        Night
    }
}
