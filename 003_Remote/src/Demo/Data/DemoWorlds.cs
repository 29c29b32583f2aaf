/*
 * Provides the three demo worlds. Each is built on first access, cached in a field and holds one
 * matching subworld from DemoSubworlds. Logout and language-change events clear the cache, so the
 * next access rebuilds the worlds with freshly translated names. AllWorlds returns a new list on
 * each call, but the worlds inside are the cached ones.
 */
using System;
using System.Collections.Generic;
using App;
using I2.Loc;
using JetBrains.Annotations;
using Remote;
using Remote.WebServices.Responses.DataModels;

namespace Demo.Data
{
	public class DemoWorlds
	{
		public const int NEED_REWORK_ID = 1;
		public const int HISTORICAL_ID = 2;
		public const int BLANK_WORLD_ID = 3;

		private readonly DemoSubworlds demoSubworlds;

		private WorldEntity blankWorld;
		private WorldEntity historicalWorld;
		private WorldEntity needReworkWorld;

		public DemoWorlds(DemoSubworlds demoSubworlds, [NotNull] ILoginManager loginManager, [NotNull] ILanguageManager languageManager)
		{
			this.demoSubworlds = demoSubworlds;

			// Either event only drops the cached worlds; rebuilding waits for the next property
			// read.
			loginManager.OnLogout += (sender, args) => RefreshWorlds();
			languageManager.LanguageChangeEvent += (sender, args) => RefreshWorlds();
		}

		/// <summary>
		/// The ?? with assignment builds the entity on the first read and then returns that cached
		/// object until RefreshWorlds sets the field back to null. The blank world's name stays
		/// empty rather than translated.
		/// </summary>
		public WorldEntity BlankWorld =>
			blankWorld ?? (blankWorld = new WorldEntity
			{
				ID = BLANK_WORLD_ID,
				Subworlds = new List<SubWorldEntity>
				{
					demoSubworlds.BlankSubworld
				},
				Name = "",
				Version = 3,
				UserID = DemoClassroom.DemoStudentID
			});

		public WorldEntity NeedReworkWorld =>
			needReworkWorld ?? (needReworkWorld = new WorldEntity
			{
				ID = NEED_REWORK_ID,
				Subworlds = new List<SubWorldEntity>
				{
					demoSubworlds.NeedReworkSubworld
				},
				Name = LocalizationManager.GetTranslation("demo_worldname_needrevision"),
				Version = 3,
				UserID = DemoClassroom.DemoStudentID
			});

		public WorldEntity HistoricalWorld =>
			historicalWorld ?? (historicalWorld = new WorldEntity
			{
				ID = HISTORICAL_ID,
				Subworlds = new List<SubWorldEntity>
				{
					demoSubworlds.HistoricalSubworld
				},
				Name = LocalizationManager.GetTranslation("demo_worldname_inprogress"),
				Version = 3,
				UserID = DemoClassroom.DemoStudentID
			});

		/// <summary>
		/// Order is need-rework (1), historical (2), blank (3).
		/// </summary>
		public IList<WorldEntity> AllWorlds => new List<WorldEntity>
		{
			NeedReworkWorld,
			HistoricalWorld,
			BlankWorld
		};

		/// <summary>
		/// Subworld entities are not rebuilt, so new worlds wrap the same DemoSubworlds objects.
		/// </summary>
		private void RefreshWorlds()
		{
			blankWorld = null;
			historicalWorld = null;
			needReworkWorld = null;
		}
	}
}
