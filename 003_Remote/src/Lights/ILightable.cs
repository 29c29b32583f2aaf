namespace Lights
{
	/// <summary>
	/// Adds behavior for objects that have lights.
	/// </summary>
	public interface ILightable
	{
		/// <summary>
		/// On, Off and Toggle change the state; GetLightState reads it back.
		/// </summary>
		void TurnLightsOn();
		void TurnLightsOff();
		void ToggleLights();
		/// <summary>
		/// True if the lights are on.
		/// </summary>
		/// <returns>True if the light is on. False otherwise.</returns>
		bool GetLightState();
	}
}
