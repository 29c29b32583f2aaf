namespace PlayMode
{
	/// <summary >
	/// Defines the current play mode.
	/// </summary>
	public enum PlayModeState
	{
		/// <summary>
		/// Normal is 0, the value of an unset field.
		/// </summary>
		Normal,
		Revision
	}
}
