/*
 * Adds the play-mode services to a subworld container: a player character built in its own
 * subcontainer, a runner exposed only through its interfaces, a transient spawn command, and
 * pathfinding.
 */
using PlayMode.Commands;
using WorldObject.Player;
using Zenject;
using UnityEngine;

namespace Installers
{
    public class SubWorldPlayModeInstaller : Zenject.Installer<SubWorldPlayModeInstaller>
    {
        [Inject]
        private Settings settings;
        public override void InstallBindings()
        {
            // WithKernel gives the player's subcontainer its own kernel, so the initialize and
            // tick methods bound inside it are actually run.
            Container.Bind<IPlayerCharacter>().FromSubContainerResolve().ByInstaller< PlayerCharacterInstaller>().WithKernel().AsSingle();
            Container.BindInterfacesTo<PlayerRunner>().AsSingle();
            Container.Bind<SpawnPlayerCommand>().AsTransient();

            Installer<PathfindingInstaller>.Install( Container );
        }

        [System.Serializable]
        public class Settings
        {
        }
    }
}
