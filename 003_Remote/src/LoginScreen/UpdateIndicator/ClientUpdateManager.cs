/*
 * Compares the app's version with the one the server reports and rates the gap as NONE, MINOR or
 * MAJOR. CheckForUpdates stores the result in Update and raises ClientNeedsUpdateEvent only when
 * an update is needed. Indicators can therefore read Update at start or wait for the event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Remote.WebServices.Operations;
using RSG;

namespace LoginScreen.UpdateIndicator
{
	public class ClientUpdateManager
	{
		private readonly IGetClientVersionOperation getClientVersionOperation;
		
		public ClientUpdateManager(IGetClientVersionOperation getClientVersionOperation)
		{
			this.getClientVersionOperation = getClientVersionOperation;
			Update = new ClientUpdate(UpdateType.NONE, "0");
		}

		public ClientUpdate Update { get; private set; }
		
		public event EventHandler<ClientUpdate> ClientNeedsUpdateEvent;

		public IPromise<ClientUpdate> CheckForUpdates()
		{
			return Utils.PromiseUtil.Catch<ClientUpdate>(GetServerClientVersion().Then(version =>
			{
				var update = UpdateType.NONE;
				var currentClientVersion = ConvertVersionToList(UnityEngine.Application.version);
				var serverVersion = ConvertVersionToList(version);

				// Only the first two parts count. Client 1.4.2 against server 1.5.0 gives MINOR,
				// and against 2.0.0 gives MAJOR. Client 1.5.3 against server 1.5.0, or a client
				// newer than the server, gives NONE.
				if (currentClientVersion[0] < serverVersion[0])
				{
					update = UpdateType.MAJOR;
				}
				else if (currentClientVersion[0] == serverVersion[0] && currentClientVersion[1] < serverVersion[1])
				{
					update = UpdateType.MINOR;
				}

				Update = new ClientUpdate(update, version);

				if (update != UpdateType.NONE)
				{
					ClientNeedsUpdateEvent?.Invoke(this, Update);
				}

				return Update;
			}), exception =>
			{
				// Failures are logged and turned into a NONE update with version "0", and no event
				// is raised for them.
				UnityEngine.Debug.LogException(exception);
				return Utils.PromiseUtil.Resolve(new ClientUpdate(UpdateType.NONE, "0"));
			});
		}

		private List<int> ConvertVersionToList(string versionString)
		{
			// int.Parse throws on parts that are not plain integers, such as "4b".
			return versionString.Split('.').Select(int.Parse).ToList();
		}

		private IPromise<string> GetServerClientVersion()
		{
			return getClientVersionOperation.Send();
		}

		public enum UpdateType
		{
			NONE,
			MINOR,
			MAJOR
		}

		public struct ClientUpdate
		{
			public readonly UpdateType UpdateType;
			public readonly string VersionNumber;

			public ClientUpdate(UpdateType updateType, string versionNumber)
			{
				UpdateType = updateType;
				VersionNumber = versionNumber;
			}
		}
	}
}
