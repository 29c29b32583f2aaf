/*
 * Builds the two passages at the south-west and north-east ends of the current sub-world and keeps
 * them as PassageSW and PassageNE. InitializePassages picks each end from how many sub-worlds are
 * connected: the world's start, the world's end, or a link to a neighbouring sub-world. Each end
 * first places a blocker unless in play mode, then loads the passage through the scene object
 * manager, registers it, attaches its trigger result and leaves its trigger disabled.
 * EnableTriggers may only run after InitializePassages has resolved, because both properties start
 * out null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Database;
using Database.Metadata;
using Isometric;
using RSG;
using TriggerSystem.Factories;
using UnityEngine;
using Utils.Timer;
using Worlds.Data;
using Worlds.Models;
using WorldObject.Passage;
using Zenject;

namespace SceneObjectManagement
{
	public class PassageManager : IDisposable
	{
		/// <summary>
		/// Metadata ids read in the constructor for the passage prefab and the blocker prefab;
		/// every end uses the same passage metadata.
		/// </summary>
		const int PASSAGE_METADATA_ID = 502890411;
		const int PASSAGE_BLOCKER_METADATA_ID = 647817011;

		private readonly UniqueObjectMetadata passageMetadata;
		private readonly UniqueObjectMetadata passageBlockerMetadata;

		private readonly ISceneObjectManager sceneObjectManager;
		private readonly ITimer timer;
		private readonly SubWorldModel subWorld;
		private readonly IslandConfiguration islandConfig;
		private readonly IsoWorldManager isoWorldManager;
		private readonly bool isPlayMode;

		private readonly WorldObjectBarkTriggerResultFactory barkTriggerResultFactory;
		private readonly ChangeSubWorldTriggerResultFactory changeSubWorldTriggerResultFactory;
		private readonly ExitPlayModeTriggerResultFactory exitPlayModeTriggerResultFactory;

		protected PassageManager(
			SubWorldModel subWorld,
			ISceneObjectManager sceneObjectManager,
			MetadataManager metadataManager,
			IslandConfigurationHelper islandConfigHelper,
			WorldObjectBarkTriggerResultFactory barkTriggerResultFactory,
			ExitPlayModeTriggerResultFactory exitPlayModeTriggerResultFactory,
			IsoWorldManager isoWorldManager,
			ITimer timer,
			ChangeSubWorldTriggerResultFactory changeSubWorldTriggerResultFactory,
			[Inject(Id = "IsPlayMode")]bool isPlayMode
			)
		{
			this.islandConfig = islandConfigHelper.GetIslandConfiguration();
			this.subWorld = subWorld;
			this.sceneObjectManager = sceneObjectManager;
			this.barkTriggerResultFactory = barkTriggerResultFactory;
			this.changeSubWorldTriggerResultFactory = changeSubWorldTriggerResultFactory;
			this.exitPlayModeTriggerResultFactory = exitPlayModeTriggerResultFactory;
			this.timer = timer;
			this.isPlayMode = isPlayMode;
			this.isoWorldManager = isoWorldManager;

			passageMetadata = metadataManager.GetMetadata<UniqueObjectMetadata>(PASSAGE_METADATA_ID);
			passageBlockerMetadata = metadataManager.GetMetadata<UniqueObjectMetadata>(PASSAGE_BLOCKER_METADATA_ID);
		}

		public void Dispose() {}

		public IPassage PassageNE { get; private set; }
		public IPassage PassageSW { get; private set; }

		/// <summary>
		/// Needs both passages assigned; before InitializePassages resolves, or when it assigned
		/// neither, this throws a NullReferenceException.
		/// </summary>
		public void EnableTriggers(bool isEnabled)
		{
			PassageNE.TriggerEnable = isEnabled;
			PassageSW.TriggerEnable = isEnabled;
		}
		
		public IPromise InitializePassages()
		{
			var promises = new List<IPromise<IPassage>>();
			// Example: with one connected sub-world and IsInitial true, the SW end is the world
			// start and the NE end leads to that neighbour; with two, index 0 goes SW and index 1
			// goes NE. Any other count adds no passages.
			switch (subWorld.ConnectedSubWorlds.Count)
			{
				case 0:
					promises.Add(GenerateWorldStart());
					promises.Add(GenerateWorldEnd());
					break;
				case 1:
					if (subWorld.IsInitial)
					{
						promises.Add(GenerateWorldStart());
						promises.Add(GenerateSubWorldPassage(subWorld.ConnectedSubWorlds[0].ID, false));
					}
					else
					{
						promises.Add(GenerateSubWorldPassage(subWorld.ConnectedSubWorlds[0].ID, true));
						promises.Add(GenerateWorldEnd());
					}
					break;
				case 2:
					promises.Add(GenerateSubWorldPassage(subWorld.ConnectedSubWorlds[0].ID, true));
					promises.Add(GenerateSubWorldPassage(subWorld.ConnectedSubWorlds[1].ID, false));
					break;
			}

			// The passages resolve together, then the chain waits for the end of the frame; a
			// failure anywhere in the chain is logged here.
			return Promise<IPassage>
				.All(promises)
				.Then(passages => timer.WaitForEndOfFrame<IEnumerable<IPassage>>(passages))
				.Catch(ex =>
				{
					UnityEngine.Debug.LogException(ex);
				});
		}

		/// <summary>
		/// The entrance gets no trigger result, unlike the other ends.
		/// </summary>
		protected virtual IPromise<IPassage> GenerateWorldStart()
		{
			return GenerateBlocker(true)
				.Then(() => GeneratePassage(passageMetadata, PassageType.Entrance))
				.Then(passage =>
				{
					passage.TriggerEnable = false;
					PassageSW = passage;
					return passage;
				});
		}

		protected virtual IPromise<IPassage> GenerateWorldEnd()
		{
			return GenerateBlocker(false)
				.Then(() => GeneratePassage(passageMetadata, PassageType.Exit))
				.Then(passage =>
				{
					// Only the exit end gets the exit-play-mode trigger result.
					passage.AddTriggerResultData(exitPlayModeTriggerResultFactory.Create());
					passage.TriggerEnable = false;
					PassageNE = passage;
					return passage;
				});
		}
		
		/// <summary>
		/// southWest picks the blocker side, the passage type and which property receives the
		/// passage; the trigger result carries subWorldID.
		/// </summary>
		protected virtual IPromise<IPassage> GenerateSubWorldPassage(int subWorldID, bool southWest)
		{
			return GenerateBlocker(southWest)
				.Then(() => GeneratePassage(passageMetadata, southWest ? PassageType.SubWorldSW : PassageType.SubWorldNE))
				.Then(passage =>
				{
					passage.AddTriggerResultData(changeSubWorldTriggerResultFactory.Create(subWorldID));
					passage.TriggerEnable = false;
					if (southWest)
					{
						PassageSW = passage;
					}
					else
					{
						PassageNE = passage;
					}
					return passage;
				});
		}

		/// <summary>
		/// Every passage leaves here disabled and registered with the scene object manager, which
		/// ignores a repeat registration of the same instance.
		/// </summary>
		private IPromise<IPassage> GeneratePassage(UniqueObjectMetadata metadata, PassageType passageType)
		{
			return sceneObjectManager.GeneratePassage(metadata, passageType)
				.Then<IPassage>(passage =>
				{

					passage.TriggerEnable = false;
					sceneObjectManager.AddToObjectList(passage);

					return passage;
				});
		}

		/// <summary>
		/// In play mode no blocker is built and the chain goes straight on to the passage.
		/// Otherwise the blocker is added to the iso world and moved to the island configuration's
		/// position for its side.
		/// </summary>
		private IPromise GenerateBlocker(bool southwest)
		{
			if (isPlayMode)
			{
				return Utils.PromiseUtil.Resolve();
			}
			
			return sceneObjectManager.GeneratePassageBlocker(passageBlockerMetadata)
				.Then(blocker =>
				{
					isoWorldManager.AddIsoObject(blocker, false);
					if (southwest)
					{
						blocker.positionXY = islandConfig.BlockerPositionSW;
					}
					else
					{
						blocker.positionXY = islandConfig.BlockerPositionNE;
					}
				});
		}
	}
}
