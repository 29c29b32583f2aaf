/*
 * Builds the three demo subworld entities once per instance, with ids 1, 2 and 3. Each is an
 * initial subworld with day lighting and an empty name.
 */
using Remote.WebServices.Responses.DataModels;
using Worlds.Data;

namespace Demo.Data
{
	public class DemoSubworlds
	{
		public const int NEED_REWORK_ID = 1;
		public const int HISTORICAL_ID = 2;
		public const int BLANK_ID = 3;

		/// <summary>
		/// These readonly fields hold the same objects for the life of the instance, so every
		/// DemoWorlds rebuild wraps these exact entities.
		/// </summary>
		public readonly SubWorldEntity BlankSubworld;
		public readonly SubWorldEntity HistoricalSubworld;
		public readonly SubWorldEntity NeedReworkSubworld;

		public DemoSubworlds()
		{
			NeedReworkSubworld = new SubWorldEntity
			{
				ID = NEED_REWORK_ID,
				Name = "",
				IsInitial = true,
				LightStyle = LightStyle.Day
			};

			HistoricalSubworld = new SubWorldEntity
			{
				ID = HISTORICAL_ID,
				Name = "",
				IsInitial = true,
				LightStyle = LightStyle.Day
			};

			BlankSubworld = new SubWorldEntity
			{
				ID = BLANK_ID,
				Name = "",
				IsInitial = true,
				LightStyle = LightStyle.Day
			};
		}
	}
}
