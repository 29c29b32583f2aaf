/*
 * Shows the classroom section. InitView destroys any existing view and builds a new one from the
 * factory with the classroom manager's current classroom, so calling it again rebuilds the screen
 * for whichever classroom is current then. Later Show and Hide calls toggle the view's GameObject
 * and report Shown or Hidden. ClearCache passes this controller and its current view, which may be
 * null, to the shared clear-cache command.
 */
using System;
using MainMenu.Commands;
using MainMenu.Controllers;
using MainMenu.Elements.ManagerWorlds;
using UI.Navigation;
using Users.Interfaces;
using Zenject;

namespace MainMenu.Elements.MyClassroom
{
	public class MyClassroomController : BaseScreenController, IMainMenuElement
	{
		public const string MY_CLASSROOM_LINK = "MyClassroom";

		private readonly IClassroomManager classroomManager;
		private readonly ClearNavCacheCommand clearCacheCommand;
		private readonly MyClassroomView.Factory viewFactory;

		private MyClassroomView view;

		
		[Inject]
		public MyClassroomController(ClearNavCacheCommand clearCacheCommand, MyClassroomView.Factory viewFactory, IClassroomManager classroomManager)
		{
			this.clearCacheCommand = clearCacheCommand;
			this.viewFactory = viewFactory;
			this.classroomManager = classroomManager;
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

				return;
			}

			view.gameObject.SetActive(true);

			Shown();
		}

		public override void ClearCache()
		{
			clearCacheCommand.Setup(this, view);
			clearCacheCommand.Execute();
		}

		public void InitView()
		{
			ClearView();

			// The classroom is read only here, so a later classroom change appears only after the
			// view is rebuilt.
			view = viewFactory.Create(classroomManager.CurrentClassroom);

			Shown();
		}

		public MainMenuSections MenuSection { get { return MainMenuSections.MyClassroom; } }
		public string DeepLinkTag{ get { return MY_CLASSROOM_LINK; } }
		public void ProcessDeepLink(string link)
		{
		}

		public bool IsViewActive()
		{
			return view != null && view.gameObject.activeSelf;
		}

		public void ClearView()
		{
			if(view == null)
			{
				return;
			}

			UnityEngine.Object.Destroy(view.gameObject);
			view = null;
		}
	}
}
