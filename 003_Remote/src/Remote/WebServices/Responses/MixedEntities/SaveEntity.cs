/*
 * Bundles a world, all its sub-worlds with their text entries, and the current user challenge into
 * one JSON save payload. CustomFactory builds this payload from the live world model, the
 * challenge provider and the text entry manager.
 */
using System.Collections.Generic;
using System.Linq;
using Database.Rules;
using Newtonsoft.Json;
using Remote.WebServices.Responses.DataModels;
using TextManagement;
using Worlds.Data;
using Worlds.Interfaces;
using Zenject;

namespace Remote.WebServices.Responses.MixedEntities
{
	public class SaveEntity
	{
		[JsonProperty("world")]
		public WorldEntity World { get; set; }

		[JsonProperty("subworlds")]
		public IList<SubWorldEntity> Subworlds { get; set; }

		[JsonProperty("user_challenge")]
		public UserChallengeEntity UserChallenge { get; set; }

		public class CustomFactory : IFactory<SaveEntity>
		{
			private readonly IChallengeProvider challengeProvider;
			private readonly ITextEntryManager textEntryManager;
			private readonly IWorldModel world;

			public CustomFactory(IWorldModel world, IChallengeProvider challengeProvider, ITextEntryManager textEntryManager)
			{
				this.world = world;
				this.challengeProvider = challengeProvider;
				this.textEntryManager = textEntryManager;
			}

			public SaveEntity Create()
			{
				// Pushes the active sub-world's content into the model first, so the entities
				// built below include the latest edits.
				world.ActiveSubworld.ApplyContentToModel();
				// ToEntity(true) is called for every sub-world, not only the active one.
				var subWorlds = world.SubWorlds
					.Select(x => x.ToEntity(true))
					.ToList();
				foreach (var subworld in subWorlds)
				{
					// Attaches to each sub-world only the text entries whose SubWorldId equals
					// that sub-world's ID.
					subworld.TextEntries = textEntryManager.GetEntries(x => x.SubWorldId == subworld.ID);
				}

				return new SaveEntity
				{
					UserChallenge = challengeProvider.CurrentUserChallenge,
					World = world.ToEntity(),
					Subworlds = subWorlds,
				};
			}
		}
		
		 public class Factory : PlaceholderFactory<SaveEntity> { }
	}
}
