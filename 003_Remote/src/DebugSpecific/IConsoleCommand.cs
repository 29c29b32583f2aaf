namespace DebugSpecific
{
	/// <summary>
	/// A behaviour whose public methods are commands of the debug console.
	/// </summary>
	public interface IConsoleCommand
	{
	}
}
