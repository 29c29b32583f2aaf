/*
 * Registers the Zenject bindings for one world block. The injected WorldEntity is handed only to
 * WorldModel.Factory, which builds the single IWorldModel. The view comes from the installer's own
 * GameObject, and the web operations are transient, so each consumer gets its own instance. The
 * controller is bound with its interfaces, which exposes it as IWorldBlock and IDisposable.
 */
using Guest.Service;
using Remote.WebServices.Operations;
using Remote.WebServices.Responses.DataModels;
using UI.UIElements.Challenges;
using Users.Interfaces;
using Worlds.Interfaces;
using Worlds.Models;
using Zenject;

namespace UI.UIElements.ManagerWorldBlock
{
	public class ManagerWorldBlockInstaller : MonoInstaller
	{
		#region Injected Properties
		[Inject]
		private WorldEntity worldEntity;

		[Inject]
		private IPlayer player;
		#endregion Injected Properties

		#region Public Methods
		public override void InstallBindings()
		{
			Container.BindInstance(worldEntity).WhenInjectedInto<WorldModel.Factory>();
			Container.Bind<ManagerWorldBlockView>().FromComponentOn(gameObject).AsSingle();
			Container.Bind<IUpdateWorldOperation>().To<UpdateWorldOperation>().AsTransient();
			Container.Bind<IPutWorldOperation>().To<PutWorldOperation>().AsTransient();
			Container.Bind<IDeleteWorldOperation>().To<DeleteWorldOperation>().AsTransient();
			Container.BindInterfacesAndSelfTo<ManagerWorldBlockController>().AsSingle();

			Container.Bind<IWorldModel>().FromFactory<WorldModel.Factory>().AsSingle();
			Container.BindFactory<SubWorldEntity, SubWorldModel, SubWorldModel.Factory>();
			// A GuestUser player gets the guest get-world operation; every other player gets the
			// standard one.
			if (player is GuestUser)
			{
				Container.Bind<IGetWorldOperation>().To<GuestGetWorldOperation>().AsTransient();
			}
			else
			{
				Container.Bind<IGetWorldOperation>().To<GetWorldOperation>().AsTransient();
			}
		}
		#endregion Public Methods
	}
}
