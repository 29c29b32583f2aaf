/*
 * Shows the avatar section. The first Show creates the view through InitView, which destroys any
 * previous view and reports Shown; later calls toggle the view's GameObject and report Shown or
 * Hidden. ClearView destroys the view's GameObject and nulls the reference, so the next Show
 * builds a fresh view. DeepLinkTag has no setter or initializer, so it stays null.
 */
using System;
using MainMenu.Controllers;
using UI.Navigation;
using Zenject;


namespace MainMenu.Elements.MyAvatar
{
	public class MyAvatarController : BaseScreenController , IMainMenuElement
	{
		private MyAvatarView view;
		private MyAvatarView.Factory viewFactory;


		[Inject]
		public void Construct(MyAvatarView.Factory viewFactory)
		{
			this.viewFactory = viewFactory;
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

		public void InitView()
		{
			ClearView();

			view = viewFactory.Create();

			Shown();
		}
		
		public bool IsViewActive()
		{
			return view != null && view.gameObject.activeSelf;
		}

		public MainMenuSections MenuSection { get { return MainMenuSections.MyAvatar; } }
		public string DeepLinkTag { get;}
		public void ProcessDeepLink(string link)
		{
		}

		public override void ClearCache()
		{
		}

		public void ClearView()
		{
			if (view == null)
			{
				return;
			}

			UnityEngine.Object.Destroy(view.gameObject);
			view = null;
		}
	}
}
