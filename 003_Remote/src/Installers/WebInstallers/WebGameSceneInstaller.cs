/*
 * Registers the web operations a game scene uses to save and load worlds, sub-worlds and text
 * entries. Every operation is transient, so each injection gets a new instance. The three read
 * operations for entries, worlds and sub-worlds switch to guest variants when the injected player
 * is a GuestUser; the save, put, update and delete operations are the same for every player.
 */
using Guest.Service;
using JetBrains.Annotations;
using Remote.WebServices.Operations;
using Users.Interfaces;
using Zenject;

namespace Installers.WebInstallers
{
    [UsedImplicitly]
    public class WebGameSceneInstaller : Installer<WebGameSceneInstaller>
    {
        /// <summary>
        /// Zenject injects this field before calling InstallBindings, so a container this installer
        /// is installed into must already resolve IPlayer.
        /// </summary>
        [Inject] private IPlayer player;
        public override void InstallBindings()
        {
            // IfNotBound leaves an existing binding for the same interface in place, so an earlier
            // installer can substitute its own operation.
            Container.Bind<ISaveOperation>().To<SaveOperation>().AsTransient().IfNotBound();
            Container.Bind<IPutWorldOperation>().To<PutWorldOperation>().AsTransient().IfNotBound();
            Container.Bind<IUpdateWorldOperation>().To<UpdateWorldOperation>().AsTransient().IfNotBound();
            Container.Bind<IPutSubWorldOperation>().To<PutSubWorldOperation>().AsTransient().IfNotBound();
            Container.Bind<IUpdateSubWorldOperation>().To<UpdateSubWorldOperation>().AsTransient().IfNotBound();
            Container.Bind<IOrderDeleteSubworldsOperation>().To<OrderDeleteSubworldsOperation>().AsTransient().IfNotBound();
            // These two text entry operations are bound by their concrete class and without
            // IfNotBound, so consumers inject the classes themselves.
            Container.Bind<PutTextEntryOperation>().AsTransient();
            Container.Bind<PostTextEntryOperation>().AsTransient();

            // Checked once at install time; the container keeps whichever variant was chosen.
            if (player is GuestUser)
            {
                Container.Bind<IGetEntriesOperation>().To<GuestGetEntriesOperation>().AsTransient().IfNotBound();
                Container.Bind<IGetWorldOperation>().To<GuestGetWorldOperation>().AsTransient().IfNotBound();
                Container.Bind<IGetSubWorldOperation>().To<GuestGetSubWorldOperation>().AsTransient().IfNotBound();
            }
            else
            {
                Container.Bind<IGetEntriesOperation>().To<GetEntriesOperation>().AsTransient().IfNotBound();
                Container.Bind<IGetWorldOperation>().To<GetWorldOperation>().AsTransient().IfNotBound();
                Container.Bind<IGetSubWorldOperation>().To<GetSubWorldOperation>().AsTransient().IfNotBound();
            }
        }
    }
}
