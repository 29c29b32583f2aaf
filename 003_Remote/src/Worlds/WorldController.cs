/*
 * Drives the world screen. It loads a world through IWorldRemoteBridge, fetches text entries and
 * picks a subworld model. A factory wraps that model in a SubWorldController, which becomes the
 * active subworld stored on the shared world model. Switching or reloading blocks the UI, disposes
 * the current controller, waits for fixed updates, then creates and loads the next controller and
 * unblocks. Saving writes the active subworld before the world record. Load failures show a popup
 * and, except for a 401 web error, return to the main menu; a failed reorder in the bridge
 * triggers a save and reload.
 */
using System.Linq;
using Database.Rules;
using Database.Save;
using Demo;
using Events;
using I2.Loc;
using RSG;
using Remote;
using Remote.ExceptionCommands;
using Remote.WebServices;
using Remote.WebServices.Responses.DataModels;
using SceneChange;
using TextManagement;
using UI;
using UI.BlockUI;
using UI.UIElements.Popup;
using Utils;
using Utils.Timer;
using Worlds.Data;
using Worlds.Interfaces;
using Worlds.Models;
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Worlds
{
	public class WorldController : IWorld
	{
		private readonly DemoManager demoManager;
		private readonly bool isPlayMode;
		private readonly MessageCommand.Factory messageExceptionCommandFactory;
		private readonly SceneChangeManager sceneChangeManager;
		private readonly StillLoaderManager stillLoaderManager;
		private readonly SubWorldController.Factory subWorldFactory;
		private readonly ITextEntryManager textEntryManager;
		private readonly ITimer timer;
		private readonly IUIManager uiManager;
		private readonly IWebExceptionHandler webExceptionHandler;
		private readonly IWorldModel worldModel;
		private readonly IWorldRemoteBridge worldRemoteBridge;

		public WorldController(
			IWorldModel worldModel,
			SubWorldController.Factory subWorldFactory,
			IUIManager uiManager,
			ITimer timer,
			ITextEntryManager textEntryManager,
			SceneChangeManager sceneChangeManager,
			IWebExceptionHandler webExceptionHandler,
			MessageCommand.Factory messageExceptionCommandFactory,
			StillLoaderManager stillLoaderManager,
			DemoManager demoManager,
			IWorldRemoteBridge worldRemoteBridge,
			[Inject(Id = "IsPlayMode")] bool isPlayMode)
		{
			this.worldModel = worldModel;
			this.subWorldFactory = subWorldFactory;
			this.uiManager = uiManager;
			this.timer = timer;
			this.sceneChangeManager = sceneChangeManager;
			this.webExceptionHandler = webExceptionHandler;
			this.messageExceptionCommandFactory = messageExceptionCommandFactory;
			this.worldRemoteBridge = worldRemoteBridge;
			this.isPlayMode = isPlayMode;
			this.textEntryManager = textEntryManager;
			this.stillLoaderManager = stillLoaderManager;
			this.demoManager = demoManager;

			// The bridge raises this event when a subworld reorder request fails; the handler
			// saves, disposes and reloads the world.
			this.worldRemoteBridge.NeedReinitializingEvent += ShowReinitializeMessage;
		}

		/// <summary>
		/// Stored on worldModel rather than here, so the bridge reads the same active subworld this
		/// controller sets.
		/// </summary>
		public ISubWorld ActiveSubWorld
		{
			get
			{
				return worldModel.ActiveSubworld;
			}

			private set
			{
				worldModel.ActiveSubworld = value;
			}
		}

		public int WordCount
		{
			get
			{
				return textEntryManager.WordCount;
			}
		}

		public float Version
		{
			get
			{
				return worldModel.Version;
			}
		}

		public SubWorldSize IslandType
		{
			get
			{
				return worldModel.IslandType;
			}
		}

		public WorldType WorldType
		{
			get { return worldModel.WorldType; }
		}

		public string Description
		{
			get
			{
				return worldModel.Description;
			}

			set
			{
				worldModel.Description = value;
			}
		}

		public int ID
		{
			get
			{
				return worldModel.ID;
			}
		}

		public int UserID
		{
			get
			{
				return worldModel.UserID;
			}
		}

		public string Name
		{
			get
			{
				return worldModel.Name;
			}
		}

		public IList<int> SubWorldKeys
		{
			get
			{
				return worldModel.SubWorldIDs;
			}
		}

		public IList<SubWorldModel> SubWorlds
		{
			get
			{
				return worldModel.SubWorlds;
			}
		}

		public event EventHandler SavedEvent;

		public event EventHandler ClearSubworldEvent;

		public event EventHandler SwitchSubworldEvent;

		public event EventHandler WorldLoadedEvent;

		/// <summary>
		/// Runs after the player closes the OK popup: blocks the UI, hides windows, saves and
		/// disposes the active subworld, then calls Load(ID). A failure anywhere in the chain
		/// unblocks the UI before HandleLoadError.
		/// </summary>
		private void ShowReinitializeMessage(object sender, EventArgs e)
		{
			uiManager.ShowOkPopup(LocalizationManager.GetTranslation("Error_cant_reorganize_subworlds"), BearPopUp.BearType.None)
				.Then(() =>
				{
					stillLoaderManager.BlockUi();
					uiManager.HideAllWindow();
				}).Then(() => ActiveSubWorld.Save()).Then(() => ActiveSubWorld.Dispose()).Then(() => Load(ID)).Then(() => stillLoaderManager.UnblockUi())
				.Catch(ex =>
				{
					stillLoaderManager.UnblockUi();
					HandleLoadError(ex);
				});
		}

		/// <summary>
		/// Chooses how to get world data before any subworld is built. A key of 0 or less outside
		/// demo mode first saves the world; the bridge creates the world when its ID is 0. An
		/// already loaded model skips the server. Otherwise the bridge fetches the world and its
		/// subworlds for the key. Every path ends in the parameterless Load.
		/// </summary>
		public IPromise Load(int key)
		{
			if (key <= 0 && !demoManager.DemoMode)
			{
				return worldRemoteBridge.SaveWorld().Then(Load).Catch(HandleLoadError);
			}

			if (worldModel.Loaded)
			{
				return Load().Catch(HandleLoadError);
			}

			return worldRemoteBridge.Load(key).Then(Load).Catch(HandleLoadError);
		}

		/// <summary>
		/// Loads the world.
		/// </summary>
		/// <returns>The world.</returns>
		public IPromise Load()
		{
			// Text entries are fetched before any subworld controller is created.
			return textEntryManager.GetTextEntries().Then(textEntryList =>
			   {
				   SubWorldModel worldSubWorld;
				   // If a subworld is already active, the model with its ID is reused; otherwise
				   // the first model marked IsInitial is used.
				   if (ActiveSubWorld != null)
				   {
					   worldSubWorld = worldModel.SubWorlds.Find(x => x.ID.Equals(ActiveSubWorld.ID));
				   }
				   else
				   {
					   worldSubWorld = worldModel.SubWorlds.FirstOrDefault(x => x.IsInitial);
				   }

				   if (worldSubWorld != null)
				   {
					   // The second argument is -1 here; SwitchSubWorld passes the previous
					   // subworld ID and ReloadActiveSubWorld passes 0.
					   ActiveSubWorld = subWorldFactory.Create(worldSubWorld, -1);
					   return ActiveSubWorld.Load();
				   }

				   //If we get here, there are no saved SubWorlds the currently loaded world.
				   // Create a new first Subworld
				   var chapterRules = new ChapterRules
				   {
					   DefaultName = LocalizationManager.GetTranslation("New_subworld_name"),
					   EnvironmentId = -1
				   };
				   // Reached only when the world has no usable subworld. AddSubWorld resolves with
				   // the model the bridge finds in the refreshed world, so it is wrapped the same
				   // way as a saved one.
				   return AddSubWorld(chapterRules, true).Then(subWorld =>
				   {
					   ActiveSubWorld = subWorldFactory.Create(subWorld, -1);
					   return ActiveSubWorld.Load();
				   });
			   }).Then(() => WorldLoadedEvent?.Invoke(this, EventArgs.Empty)).Catch(HandleLoadError);
		}

		/// <summary>
		/// Saves the World
		/// </summary>
		public IPromise Save()
		{
			// The subworld is saved first, and SavedEvent fires before the world record is sent,
			// so listeners are notified even if the world save then fails.
			return ActiveSubWorld.Save().Then(() =>
			{
				SavedEvent?.Invoke(this, EventArgs.Empty);
				return worldRemoteBridge.SaveWorld();
			}).Catch(ex =>
			{
				Debug.LogException(ex);
				// Only web request failures are shown to the player, as a save-corrupted message
				// with a Close button; other exceptions are only logged.
				var saveCorruptedException = ex as WebRequestException;
				if (saveCorruptedException == null)
				{
					// It's not a Save Corrupted Exception lets bail for now.
					return;
				}

				MessageCommand customMessageCommand =
					messageExceptionCommandFactory.Create(
						LocalizationManager.GetTranslation("Error_SaveCorrupted"));
				webExceptionHandler.DisplayWebRequestException(saveCorruptedException, WebExceptionButtons.Close,
					customMessageCommand);
			});
		}

		/// <summary>
		/// Shared failure path for loads and subworld switches: shows a popup, then changes to the
		/// main menu once that popup's promise resolves.
		/// </summary>
		private void HandleLoadError(Exception ex)
		{
			Debug.LogException(ex);
			var message = LocalizationManager.GetTranslation("Error_SaveCorrupted");
			IPromise popupPromise;

			var saveCorruptedException = ex as WebRequestException;
			if (saveCorruptedException != null)
			{
				MessageCommand customMessageCommand =
					messageExceptionCommandFactory.Create(
						LocalizationManager.GetTranslation("Error_SaveCorrupted"));

				popupPromise = webExceptionHandler.DisplayWebRequestException(saveCorruptedException,
					WebExceptionButtons.Close, customMessageCommand);

				// For status 401 the web error popup is still shown, but no scene change follows.
				if ((int)saveCorruptedException.StatusCode == 401)
				{
					return;
				}
			}
			else
			{
				// Non-web errors use the same save-corrupted text in a plain OK popup.
				popupPromise = uiManager.ShowOkPopup(message, BearPopUp.BearType.None);
			}

			popupPromise.Then(() => sceneChangeManager.ChangeScene(GameScene.MainMenu, true))
				.Catch(Debug.LogException);
		}

		public IPromise<SubWorldModel> AddSubWorld(ChapterRules chapterRules, bool isInitial = false, IList<SubWorldModel> connectedSubWorlds = null)
		{
			return worldRemoteBridge.AddSubWorld(chapterRules, isInitial, connectedSubWorlds);
		}

		public IPromise SwitchSubWorld(int subWorldID)
		{
			// An unknown ID is rejected before the UI is blocked, so nothing needs unblocking.
			if (!SubWorldKeys.Contains(subWorldID))
			{
				return PromiseUtil.Reject(new ArgumentOutOfRangeException("subWorldID", subWorldID, "subWorldID must be contained in the property SubWorldKeys"));
			}
			stillLoaderManager.BlockUi();
			var currentSubWorldID = ActiveSubWorld.ID;
			// In play mode the save is skipped, so leaving a subworld writes nothing.
			return (isPlayMode ? PromiseUtil.Resolve() : ActiveSubWorld.Save())
			.Then(() =>
			{
				// The old controller is disposed and ClearSubworldEvent is raised before the next
				// controller exists. One fixed update passes before creation and another before
				// loading.
				ActiveSubWorld.Dispose();
				ClearSubworldEvent?.Invoke(this, EventArgs.Empty);
				return timer.WaitForFixedUpdate();
			})
			.Then(() =>
			{
				ActiveSubWorld = subWorldFactory.Create(worldModel.SubWorlds.First(x => x.ID == subWorldID), currentSubWorldID);
				return timer.WaitForFixedUpdate();
			})
			.Then(() => ActiveSubWorld.Load()).Then(() =>
			{
				stillLoaderManager.UnblockUi();
				SwitchSubworldEvent?.Invoke(this, EventArgs.Empty);
			})
			.Catch(ex =>
			{
				// Failures in the chain unblock the UI before the error popup is shown.
				Debug.LogException(ex);
				stillLoaderManager.UnblockUi();
				HandleLoadError(ex);
			});
		}

		public IPromise ReloadActiveSubWorld()
		{
			// Called while the controller still holds its content, before Dispose; this method
			// sends nothing to the server.
			ActiveSubWorld.ApplyContentToModel();

			stillLoaderManager.BlockUi();
			// The model is looked up before Dispose, while ActiveSubWorld.ID is still read from
			// the current controller.
			var subworldModel = worldModel.SubWorlds.First(x => x.ID == ActiveSubWorld.ID);
			ActiveSubWorld.Dispose();

			return timer.WaitForFixedUpdate()
			.Then(() =>
			{
				ActiveSubWorld = subWorldFactory.Create(subworldModel, 0);
				return timer.WaitForFixedUpdate();
			})
			.Then(() => ActiveSubWorld.Load()).Then(() =>
			{
				stillLoaderManager.UnblockUi();
				// A reload raises the same SwitchSubworldEvent as a switch.
				SwitchSubworldEvent?.Invoke(this, EventArgs.Empty);
			})
			.Catch(ex =>
			{
				Debug.LogException(ex);
				stillLoaderManager.UnblockUi();
				HandleLoadError(ex);
			});
		}
	}
}
