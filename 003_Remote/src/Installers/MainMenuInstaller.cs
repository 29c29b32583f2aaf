/*
 * Sets up the main menu scene's dependency container: shared managers, commands, signals and
 * prefab-based factories are bound first, then the menu sections are chosen by the runtime type of
 * the injected player. Each section is a controller built in its own sub-container and bound both
 * as itself and as IMainMenuElement, so one cached instance serves both lookups and the set of
 * IMainMenuElement bindings differs per player. The home section is always added, and a student
 * gets worlds, challenges and classroom only when the classroom cache holds at least one
 * classroom. The injected fields are filled from the parent container before InstallBindings runs,
 * which is what lets the switch and the prefab lookups read them.
 */
using System.Linq;
using Character;
using Character.View;
using Database;
using UI;
using DG.Tweening;
using MainMenu;
using MainMenu.ChooseClassroom;
using MainMenu.Commands;
using MainMenu.Elements;
using MainMenu.Elements.ClassmateElement;
using MainMenu.Elements.HomeElement;
using MainMenu.Elements.ManagerWorlds;
using MainMenu.Elements.MyAvatar;
using MainMenu.Elements.MyClassroom;
using MainMenu.Elements.Portfolio;
using MainMenu.Elements.Portfolio.Components;
using MainMenu.Elements.WorldsAndChallenges;
using MainMenu.Tutorial;
using MainMenu.Tutorial.SimpleTutorial;
using ScheduledEvent;
using UI.Behaviors;
using UI.Screens;
using UI.Slides;
using UI.Slides.Managers;
using Users;
using Users.Interfaces;
using UI.UIElements;
using UI.UIElements.ManagerWorldBlock;
using UnityEngine;
using Zenject;
using MainMenu.Visual;
using Vector2 = UnityEngine.Vector2;
using Utils.UI;
using Demo.Service;
using Guest.Service;

namespace Installers
{
    public class MainMenuInstaller : MonoInstaller
    {
        /// <summary>
        /// Read in InstallBindings to decide whether a student gets the classroom-dependent
        /// sections; injection replaces the null initializer.
        /// </summary>
        [Inject] private ClassroomCache classroomCache = null;
        /// <summary>
        /// Its runtime type picks the switch branch that decides which menu sections exist.
        /// </summary>
        [Inject] private IPlayer           player;
        /// <summary>
        /// Supplies the prefabs that the nav, background and popup bindings instantiate.
        /// </summary>
        [Inject] private Settings          settings;

        public override void InstallBindings()
        {
            Container.Bind<AsyncNavSwitcher<IMainMenuElement>>().AsSingle();
            // NonLazy builds these three managers when the container starts rather than on first
            // request, and BindInterfacesAndSelfTo makes each resolvable by its class and by every
            // interface it implements.
            Container.BindInterfacesAndSelfTo<CacheManager>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<MainMenuManager>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<MainMenuElementManager>().AsSingle().NonLazy();
            Container.Bind<IUIManager>().To<UIManager>().AsSingle();
            Container.Bind<ScheduledEventManager>().AsSingle();
            Container.Bind<MetadataManager>().AsSingle();
            Container.Bind<PopupContentSwitcher>().AsSingle();
            // Commands are transient, so each injection gets a fresh instance.
            Container.Bind<HandleFailedLoadCommand>().AsTransient();
            Container.Bind<ClearNavCacheCommand>().AsTransient();
            Container.Bind<MainMenuDeepLinkCommand>().AsTransient();
            Container.Bind<ShowSimpleTutorialCommand>().AsTransient();
            // Each Create call on this factory instantiates a new copy of the background canvas
            // prefab and returns its MainMenuBackground component.
            Container.BindFactory<MainMenuBackground, MainMenuBackground.Factory>().FromComponentInNewPrefab(this.settings.MainMenuBackgroundCanvasPrefab);
            Container.Bind<MainMenuNav>().FromComponentInNewPrefab(this.settings.MainMenuNavPrefab).AsSingle().NonLazy();

            // Signals have to be declared in this container before anything can fire or subscribe
            // to them.
            Container.DeclareSignal<ChangeSectionSignal>();
            Container.DeclareSignal<ShowChallengeInfoSignal>();
            
            
            // Each popup comes from a new instance of a prefab carrying its own context and is
            // resolved from that prefab's sub-container.
            this.Container
                .BindFactory<ChooseClassroomPopup, ChooseClassroomPopup.Factory>()
                .FromSubContainerResolve()
                .ByNewContextPrefab(settings.ChooseClassroomPopup);

           
            // The string given to Create is passed on to the new popup.
            Container
                .BindFactory<string, SimpleTutorialPopup, SimpleTutorialPopup.Factory>()
                .FromComponentInNewPrefab(settings.SimpleTutorialPrefab);
            
            Container.Bind<ChooseClassroomPopupManager>().AsSingle();

            // Transient, so each consumer gets a character view from a fresh sub-container, and
            // WithKernel runs that sub-container's initialize and tick cycle.
            Container.Bind<CharacterView>().FromSubContainerResolve().ByInstaller<CharacterViewInstaller>().WithKernel().AsTransient();
            // Added before the switch, so every player type has the home section.
            InstallHomeElement();

            // Cases are tested top to bottom and only the first match runs, so a player matching
            // DemoStudent never reaches the Student branch; a player matching no case gets only
            // the home section.
            switch (player)
            {
                case DemoStudent demoStudent:
                    InstallWorldAndChallenges();
                    Container.BindInterfacesAndSelfTo<MainMenuDemoTutorialManager>().AsSingle().NonLazy();
                    break;
                case Student student:
                    // With an empty classroom list the student gets no ITutorialManager binding
                    // and no worlds or classroom sections, only portfolio and avatar.
                    if (classroomCache.Classrooms.Any())
                    {
                        Container.Bind<ITutorialManager>().To<MainMenuStudentTutorialManager>().AsSingle();
                        InstallWorldAndChallenges();
                        InstallMyClassroom();
                    }

                    InstallPortfolio();
                    InstallMyAvatar();
                    break;
                case GuestUser guest:
                    InstallMyClassroom();
                    break;
                case Manager manager:
                    Container.Bind<ITutorialManager>().To<MainMenuTeacherTutorialManager>().AsSingle();
                    InstallManagerWorlds();
                    InstallMyClassroom();
                    InstallMyAvatar();
                    InstallPortfolio();
                    break;
            }
        }

        /// <summary>
        /// Pattern shared by every Install method here: the controller is built in a sub-container
        /// from its installer, WithKernel runs that sub-container's lifecycle, and AsCached shares
        /// one instance between the controller type and IMainMenuElement.
        /// </summary>
        private void InstallHomeElement()
        {
            Container.Bind(typeof(HomeElementController), typeof(IMainMenuElement))
                .FromSubContainerResolve()
                .ByInstaller<HomeElementInstaller>()
                .WithKernel()
                .AsCached();
        }

        private void InstallWorldAndChallenges()
        {
            Container.Bind(typeof(WorldsAndChallengesController), typeof(IMainMenuElement))
                .FromSubContainerResolve()
                .ByInstaller<WorldsAndChallengesInstaller>()
                .WithKernel()
                .AsCached();
        }

        private void InstallManagerWorlds()
        {
            Container.Bind(typeof(ManagerWorldsController), typeof(IMainMenuElement))
                .FromSubContainerResolve()
                .ByInstaller<ManagerWorldsInstaller>()
                .WithKernel()
                .AsCached();
        }

        private void InstallMyAvatar()
        {
            Container.Bind(typeof(MyAvatarController), typeof(IMainMenuElement))
                .FromSubContainerResolve()
                .ByInstaller<MyAvatarInstaller>()
                .WithKernel()
                .AsCached();
        }

        /// <summary>
        /// Classroom and classmate sections are always added as a pair, for guests, managers and
        /// students with a classroom.
        /// </summary>
        private void InstallMyClassroom()
        {
            Container.Bind(typeof(MyClassroomController), typeof(IMainMenuElement))
                .FromSubContainerResolve()
                .ByInstaller<MyClassroomInstaller>()
                .WithKernel()
                .AsCached();

            Container.Bind(typeof(ClassmateElementController), typeof(IMainMenuElement))
                .FromSubContainerResolve()
                .ByInstaller<ClassmateElementInstaller>()
                .WithKernel()
                .AsCached();
        }

        private void InstallPortfolio()
        {
            Container.Bind(typeof(PortfolioController), typeof(IMainMenuElement))
                .FromSubContainerResolve()
                .ByInstaller<PortfolioInstaller>()
                .WithKernel()
                .AsCached();
        }

        /// <summary>
        /// Filled in the Unity inspector; this file reads only the background canvas, nav,
        /// classroom popup and tutorial popup prefabs from it.
        /// </summary>
        [System.Serializable]
        public class Settings
        {
            public GameObject ChooseClassroomPopup;
            public GameObject ChristmasMainMenuBackground;
            public GameObject ClassmateBtn;
            public ClassmateViewStudent ClassmateViewStudentPrefab;
            public ClassmateViewManager ClassmateViewManagerPrefab;
            public WorldsAndChallengesView WorldsAndChallenges;
            public ManagerWorldsView       ManagerWorldsPrefab;
            public GameObject DefaultMainMenuBackground;
            public GameObject EasterMainMenuBackground;
            public GameObject HalloweenMainMenuBackground;
            public GameObject MainMenuBackgroundCanvasPrefab;
            public GameObject MainMenuNavPrefab;
            public GameObject MainMenuPrefab;
            public Sprite MyAvatarBackground;
            public GameObject MyAvatarPrefab;
            public GameObject CharacterTemplatePrefab;
            public ManagerWorldBlockInstaller ManagerWorldBlockPrefab;
            public PortfolioView          portfolioPrefab;
            public PortfolioChallengeBlock portfolioChallengeBlockPrefab;
            public SimpleTutorialPopup SimpleTutorialPrefab;
            public Sprite MyChallengesBackground;
            public Sprite MyClassroomBackground;
            public Sprite MyPortfolioBackground;
            public GameObject MyClassroomPrefab;
            public GameObject SingleChallenge;
            public GameObject SummerMainMenuBackground;
        }
    }
}
