/*
 * Binds the classroom controller as one instance, a view factory that takes an IClassroom, and a
 * classmate button factory that takes an IUser. The worlds fetch operation is chosen by player
 * type, but with IfNotBound, so an IGetWorldsOperation binding already in the container is kept.
 */
using Commands.PromiseCommands;
using Guest.Service;
using MainMenu.Elements.MyClassroom;
using Remote.WebServices.Operations;
using UI;
using UI.UIElements.Challenges;
using Users.Interfaces;
using Zenject;

namespace MainMenu.Elements.MyClassroom
{
    public class MyClassroomInstaller : Installer<MyClassroomInstaller>
    {
		[Inject] private readonly IPlayer player;
		[Inject] private readonly Installers.MainMenuInstaller.Settings settings;

		public override void InstallBindings()
		{
			Container.BindInterfacesAndSelfTo<MyClassroomController>().AsSingle();

			Container.BindFactory<IClassroom, MyClassroomView, MyClassroomView.Factory>()
				.FromComponentInNewPrefab(settings.MyClassroomPrefab);
			
			Container.BindFactory<IUser, ClassmateBtn, ClassmateBtn.Factory>().
				FromComponentInNewPrefab(settings.ClassmateBtn);

			if (player is GuestUser)
			{
				Container.Bind<IGetWorldsOperation>().To<GuestGetWorldsOperation>().AsSingle().IfNotBound();
			}
			else
			{
				Container.Bind<IGetWorldsOperation>().To<GetWorldsOperation>().AsSingle().IfNotBound();
			}
		}
    }
}
