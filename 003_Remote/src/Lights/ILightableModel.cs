/*
 * Light on/off state with an event raised when it changes.
 */
using System;

namespace Lights
{
	public interface ILightableModel
	{
		bool LightState { get; set; }

		event EventHandler LightStateChanged;
	}
}
