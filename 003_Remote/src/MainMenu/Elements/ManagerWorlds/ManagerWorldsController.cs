/*
 * Runs the manager's worlds section. On the first Show it fetches the worlds, then the licence
 * state, and only then builds the view with the worlds of the current classroom. Until that chain
 * resolves view stays null, so Hide does nothing, IsViewActive is false, and InitView itself
 * reports Shown. The add-world button depends on the cached licence flag: with a valid licence a
 * new world block is placed at the top, otherwise a localized popup is shown.
 */
using System;
using System.Linq;
using MainMenu.Commands;
using MainMenu.Controllers;
using Remote.WebServices.Operations;
using Remote.WebServices.Responses.DataModels;
using RSG;
using UI;
using UI.Navigation;
using UI.UIElements.Popup;
using Users.Interfaces;
using Utils;
using I2.Loc;
using UnityEngine;

namespace MainMenu.Elements.ManagerWorlds
{
	public class ManagerWorldsController : BaseScreenController, IMainMenuElement, IDisposable
	{
		public const string MANAGER_WORLDS_DEEP_LINK = "ManagerWorlds";

		private readonly IClassroomManager classroomManager;
		private readonly ClearNavCacheCommand clearCacheCommand;
		private readonly IGetWorldsOperation getWorldsOperation;
		private readonly IManager manager;
		private readonly IUIManager uiManager;
		private readonly IValidLicenceOperation validLicenceOperation;
		private readonly ManagerWorldsView.Factory viewFactory;

		private bool hasValidLicence;
		private ManagerWorldsView view;


		public ManagerWorldsController(ManagerWorldsView.Factory viewFactory, IManager manager, IUIManager uiManager,
			IGetWorldsOperation getWorldsOperation, IClassroomManager classroomManager,
			ClearNavCacheCommand clearCacheCommand, IValidLicenceOperation validLicenceOperation)
		{
			this.viewFactory = viewFactory;
			this.manager = manager;
			this.uiManager = uiManager;
			this.getWorldsOperation = getWorldsOperation;
			this.classroomManager = classroomManager;
			this.clearCacheCommand = clearCacheCommand;
			this.validLicenceOperation = validLicenceOperation;

			// Defaults to true; CheckLicence overwrites it with the server's answer before the
			// view is created.
			hasValidLicence = true;
		}

		public void Dispose()
		{
			if (view == null)
			{
				return;
			}

			// Detaches the handler so the disposed controller no longer reacts to clicks on the
			// view.
			view.AddWorldClicked -= ViewOnAddWorldClicked;
			view = null;
		}

		public void Hide()
		{
			if (view == null)
			{
				return;
			}

			view.gameObject.SetActive(false);

			Hidden();
		}

		public void Show()
		{
			if (view == null)
			{
				InitView();

				// InitView is asynchronous and calls Shown once the view exists, so returning here
				// avoids using a view that is still null.
				return;
			}

			view.gameObject.SetActive(true);

			Shown();
		}

		public void InitView()
		{
			UpdateWorlds().Then(CheckLicence).Then(() =>
			{
				view = viewFactory.Create(manager);
				view.AddWorldClicked += ViewOnAddWorldClicked;
				// Only worlds whose ClassroomID equals the current classroom's ID are passed to
				// the view.
				view.CreateWorldBlocks(manager.Worlds.Where(x=> x.ClassroomID == classroomManager.CurrentClassroom.ID).ToList() );

				Shown();
			}).Catch(Debug.LogException);
		}

		public bool IsViewActive()
		{
			return view != null && view.gameObject.activeSelf;
		}

		public MainMenuSections MenuSection{ get { return MainMenuSections.MyChallenges; } }
		public string DeepLinkTag{ get { return MANAGER_WORLDS_DEEP_LINK; } }

		public void ProcessDeepLink(string link)
		{
		}

		public override void ClearCache()
		{
			// Passes this controller and the current view, which may still be null, to the shared
			// clear-cache command.
			clearCacheCommand.Setup(this, view);
			clearCacheCommand.Execute();
		}

		private IPromise CheckLicence()
		{
			// Stores the licence flag from the response for later add-world clicks.
			return validLicenceOperation.Send().Then(x=> hasValidLicence = x.HasValidLicence).ToIPromise();
		}

		private IPromise UpdateWorlds()
		{
			// Fetch errors are logged and swallowed here, so the chain still goes on to
			// CheckLicence with manager.Worlds left unchanged.
			return getWorldsOperation.Send().Then(worlds => { manager.Worlds = worlds; }).Catch(Debug.LogException);
		}

		private void ViewOnAddWorldClicked(object sender, EventArgs e)
		{
			if (hasValidLicence)
			{
				// Builds a world with ID 0 that is not public and puts its block first so it shows
				// at the top of the list.
				view.AddNewWorldBlock(new WorldEntity{ID = 0, Public = false}, true);
			}
			else
			{
				uiManager.ShowOkPopup(LocalizationManager.GetTranslation("No_Licence_Teacher_Mode"));
			}
		}
	}
}
