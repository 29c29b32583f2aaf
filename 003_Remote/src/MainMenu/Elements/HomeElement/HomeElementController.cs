/*
 * Controls the home section of the main menu. The first Show builds the view from the injected
 * factory, and later Show and Hide only toggle its GameObject and report Shown or Hidden to the
 * base screen controller. Its three buttons fire ChangeSectionSignal on the shared signal bus to
 * switch section. The enable, disable and highlight methods use the view directly, so Show or
 * InitView must have run first.
 */
using MainMenu.Controllers;
using MainMenu.Visual;
using UI.Navigation;
using Zenject;

namespace MainMenu.Elements.HomeElement
{
	public class HomeElementController : BaseScreenController , IMainMenuElement
	{
		public const string MAIN_MENU_DEEP_LINK = "MainMenu";

		private SignalBus signalBus;
		
		private HomeElementView view;
		private HomeElementView.Factory viewFactory;

		[Inject]
		private void Construct(HomeElementView.Factory viewFactory, SignalBus signalBus)
		{
			this.viewFactory = viewFactory;
			this.signalBus = signalBus;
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
				// InitView already reports Shown, so on the first call Shown runs twice.
				InitView();
			}
			
			view.gameObject.SetActive(true);

			Shown();
		}

		public void InitView()
		{
			view = viewFactory.Create();

			Shown();

			// Listeners are attached only here, once per created view.
			view.myChallengesBtn.onClick.AddListener(()=> signalBus.Fire(new ChangeSectionSignal(MainMenuSections.MyChallenges)));
			view.myClassroomBtn.onClick.AddListener(()=> signalBus.Fire(new ChangeSectionSignal(MainMenuSections.MyClassroom)));
			view.myAvatarBtn.onClick.AddListener(()=> signalBus.Fire(new ChangeSectionSignal(MainMenuSections.MyAvatar)));
		}

		public bool IsViewActive()
		{
			return view != null && view.gameObject.activeSelf;
		}
		
		public MainMenuSections MenuSection{ get { return MainMenuSections.Home; } }
		public string DeepLinkTag{ get { return MAIN_MENU_DEEP_LINK; } }

		public void ProcessDeepLink(string link)
		{
		}

		public override void ClearCache()
		{
		}
		
		public void OnlyAllowAvatar()
		{
			view.EnableAvatar();
			view.DisableClassroom();
			view.DisableChallenges();
		}

		public void AllowAll()
		{
			view.EnableAvatar();
			view.EnableClassroom();
			view.EnableChallenges();
		}

		public void HighlightWorldEdit()
		{
			view.myChallengesBtn.GetComponent<MainMenuButtonAnimation>().Enlarge();
		}

		/// <summary>
		/// Each highlight step reduces the button the previous step enlarged before enlarging the
		/// next one, so calling them out of order leaves more than one button enlarged.
		/// </summary>
		public void HighlightClassroom()
		{
			view.myChallengesBtn.GetComponent<MainMenuButtonAnimation>().Reduce();
			view.myClassroomBtn.GetComponent<MainMenuButtonAnimation>().Enlarge();
		}

		public void HighlightAvatar()
		{
			view.myClassroomBtn.GetComponent<MainMenuButtonAnimation>().Reduce();
			view.myAvatarBtn.GetComponent<MainMenuButtonAnimation>().Enlarge();
		}
	}
}
