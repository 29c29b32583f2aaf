/*
 * Seasonal event kinds; None is the default zero value.
 */
namespace ScheduledEvent
{
	public enum ScheduledEvent
	{
		None,
		Christmas,
		Easter,
		Halloween,
		Summer
	}
}
