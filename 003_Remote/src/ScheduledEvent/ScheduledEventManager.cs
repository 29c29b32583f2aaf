/*
 * Works out the active seasonal event from Unity Remote Settings boolean flags, one key per event.
 * The current event is fetched lazily on the first read of CurrentEvent and fetched again whenever
 * Remote Settings raises Updated, after which ScheduledEventUpdateEvent is raised.
 */
using static System.EventArgs;

namespace ScheduledEvent
{
	
	public class ScheduledEventConstants
	{
		/// <summary>
		/// Order decides priority: FetchCurrentEvent takes the first pair whose flag is true, so if
		/// both the Christmas and Easter flags are on, Christmas wins.
		/// </summary>
		public static System.Collections.Generic.List<ScheduledEventPair> EventPairs =
			new System.Collections.Generic.List<ScheduledEventPair>
			{
				new ScheduledEventPair(global::ScheduledEvent.ScheduledEvent.Christmas, "event.christmas"),
				new ScheduledEventPair(global::ScheduledEvent.ScheduledEvent.Easter, "event.easter"),
				new ScheduledEventPair(global::ScheduledEvent.ScheduledEvent.Halloween, "event.halloween"),
				new ScheduledEventPair(global::ScheduledEvent.ScheduledEvent.Summer, "event.summer")
			};
	}

	public struct ScheduledEventPair
	{
		public ScheduledEvent ScheduledEvent;
		public string Key;

		public ScheduledEventPair(ScheduledEvent scheduledEvent, string key)
		{
			ScheduledEvent = scheduledEvent;
			Key = key;
		}
	}

	public class ScheduledEventManager
	{
		private ScheduledEvent currentEvent;
		private bool isFetched;
		public event System.EventHandler ScheduledEventUpdateEvent;

		public ScheduledEventManager()
		{
			UnityEngine.RemoteSettings.Updated += OnRemoteUpdated;
		}

		private void OnRemoteUpdated()
		{
			FetchCurrentEvent();
			ScheduledEventUpdateEvent?.Invoke(this, Empty);
		}

		public ScheduledEvent CurrentEvent
		{
			get
			{
				if (!isFetched)
				{
					FetchCurrentEvent();
				}
				return currentEvent;
			}
		}

		private void FetchCurrentEvent()
		{
			// With no flag true, the event stays at the enum's default value.
			currentEvent = default(ScheduledEvent);
			foreach (var pair in ScheduledEventConstants.EventPairs)
			{
				if (UnityEngine.RemoteSettings.GetBool(pair.Key))
				{
					currentEvent = pair.ScheduledEvent;
					break;
				}
			}
			isFetched = true;
		}
	}
}
