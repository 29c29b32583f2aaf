using System;

namespace AI
{
	/// <summary>
	/// Implementers expose an AI on/off switch and a change event for listeners.
	/// </summary>
	public interface IAiController
	{
		/// <summary>
		/// Used by the AI manager to track which WorldObjects
		/// are responsible for controlling their own AI.
		/// </summary>
		bool AIEnabled { get; set; }
		event EventHandler AIChangedEvent;
	}
}
