/*
 * Console commands for editing the current world. They open the subworld panel, spawn a count of
 * one fixed decoration object or NPC at random spots in the active subworld, add a subworld and
 * switch subworlds. Metadata is looked up by fixed ids through MetadataManager. Each add or switch
 * returns a promise whose rejection is only logged.
 */
using System.Collections.Generic;
using System.Linq;
using Database;
using Database.Metadata;
using UI;
using UnityEngine;
using WorldEditing.Commands;
using WorldEditing.UIElements.Subworld;
using Worlds.Interfaces;
using Worlds.Models;
using Zenject;

namespace DebugSpecific
{
	public class WorldEditConsoleCommands : MonoBehaviour, IConsoleCommand
	{
		private MetadataManager metadataManager;
		private OpenSubworldPanelCommand openSubworldPanelCommand;
		private IWorld world;

		[Inject]
		public void Construct(IWorld world, MetadataManager metadataManager, IUIManager uiManager, [InjectOptional]	SubWorldPanelController.Factory subWorldPanelFactory, OpenSubworldPanelCommand openSubworldPanelCommand)
		{
			this.world = world;
			this.metadataManager = metadataManager;
			this.openSubworldPanelCommand = openSubworldPanelCommand;
		}

		public void Awake()
		{
		}

		private void OpenSubWorldPanel()
		{
			openSubworldPanelCommand.Execute();
		}

		public void CreateFishTrucks(int numberToCreate)
		{
			// The metadata is fetched once and reused for every copy. A count of zero or less adds
			// nothing.
			var metadata = metadataManager.GetMetadata<DecorationObjectMetadata>(1473413892);
			for (var i = 0; i < numberToCreate; i++)
			{
				// Float Random.Range includes both ends, so x falls in 0..64, y in 0..32, and z is
				// always 0. Each add starts without waiting for the previous one to finish.
				world.ActiveSubWorld.AddDecorationObject(metadata, new Vector3(Random.Range(0f, 64f), Random.Range(0f, 32f), 0)).Catch(ex =>
				{
					Debug.LogException(ex);
				});
			}
		}
		
		public void CreateMe(int numberToCreate)
		{
			var metadata = metadataManager.GetMetadata<NPCMetadata>(362653873);
			for (var i = 0; i < numberToCreate; i++)
			{
				world.ActiveSubWorld.AddNPC(metadata, new Vector3(Random.Range(0f, 64f), Random.Range(0f, 32f), 0)).Catch(ex =>
				{
					Debug.LogException(ex);
				});
			}
		}
		
		public void AddSubWorld()
		{
			// Default ChapterRules are used, with a one-item list holding the last entry of
			// SubWorlds. Last throws if SubWorlds is empty.
			var addSubWorldRequest = world.AddSubWorld(new Database.Rules.ChapterRules(), false, new List<SubWorldModel>{ world.SubWorlds.Last() });
			addSubWorldRequest.Catch(ex =>
			{
				Debug.LogException(ex);
			});
		}

		public void SwitchToSubWorld(int subworld)
		{
			// The index goes straight to SwitchSubWorld, and a rejection is logged.
			world.SwitchSubWorld(subworld).Catch(Debug.LogException);
		}

		public void ListSubWorlds()
		{
			foreach (int subWorldKey in world.SubWorldKeys)
			{
			}
		}
	}
}
