/*
 * Contract for sending named analytics events, with or without a data payload, plus a dedicated
 * event for a successful user login.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Users.Interfaces;

namespace Analytics
{
	public interface IAnalyticsManager
	{
		void SendCustomEvent([NotNull] string eventName);
		void SendCustomEvent([NotNull] string eventName, [NotNull] IDictionary<string, object> eventData);
		void SendUserLoginSuccessEvent(IPlayer user);
	}
}
