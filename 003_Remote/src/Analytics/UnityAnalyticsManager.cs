/*
 * Forwards analytics events to Unity Analytics. Building the manager sends one DeviceInfo event
 * with hardware and operating system details straight away. The login event carries the app
 * version, the injected build environment, a rounded local time and the runtime type of the user.
 */
using System;
using System.Collections.Generic;
using Installers;
using Remote;
using UnityEngine;
using UnityEngine.Analytics;
using Users.Interfaces;
using Utils;
using Zenject;

namespace Analytics
{
	public class UnityAnalyticsManager : IAnalyticsManager
	{
		private readonly Installers.Environment environment;

		[Inject] public UnityAnalyticsManager(
			Installers.Environment environment
		)
		{
			this.environment = environment;
			// Runs from the constructor, so each instance sends the device event once, as soon as
			// injection creates it.
			sendDeviceInfo();
		}

		/// <summary>
		/// Sends information of the device into the analytics.
		/// </summary>
		private void sendDeviceInfo()
		{
			SendCustomEvent(
				"DeviceInfo",
				new Dictionary<string, object>
				{
					{"Device Model", SystemInfo.deviceModel},
					{"Operating System", SystemInfo.operatingSystem},
					{"System Memory Size", SystemInfo.systemMemorySize},
					{"Graphics Shader Level", SystemInfo.graphicsShaderLevel},
					{"Processor Type", SystemInfo.processorType},
					{"Device Type", SystemInfo.deviceType}
				}
			);
		}

		public void SendCustomEvent(string eventName)
		{
			UnityEngine.Analytics.Analytics.CustomEvent(eventName);
		}

		public void SendCustomEvent(string eventName, IDictionary<string, object> eventData)
		{
			UnityEngine.Analytics.Analytics.CustomEvent(eventName, eventData);
		}

		public void SendUserLoginSuccessEvent(IPlayer user)
		{
			// Time is the local time passed through TimeUtils.RoundUp with a one-hour span and
			// printed as a short time; Type is the full runtime type name of the IPlayer that
			// logged in.
			SendCustomEvent(
				"OnLogInSuccess",
				new Dictionary<string, object>
				{
					{"Version", Application.version},
					{"BuildEnvironment", environment},
					{"Time", TimeUtils.RoundUp(DateTime.Now, TimeSpan.FromHours(1)).ToShortTimeString()},
					{"Type", user.GetType().ToString()}
				}
			);
		}
	}
}
