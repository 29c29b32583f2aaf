/*
 * Binds the pathfinding manager and an A* grid component on a new GameObject, each as a single
 * instance.
 */
using Isometric.Pathfinding;
using System;
using AStar_2D;
using Zenject;

namespace Installers
{
    public class PathfindingInstaller : Installer<PathfindingInstaller>
    {
        [Inject] private readonly Settings settings;
        
        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<PathfindingManager>().AsSingle();
            Container.Bind<AStarGrid>().FromNewComponentOnNewGameObject().AsSingle();

            // Exposes the nested manager settings as their own instance so PathfindingManager can
            // inject them directly.
            Container.BindInstance(settings.PathfindingManagerSettings);
        }

        [Serializable]
        public class Settings
        {
            public PathfindingManager.Settings PathfindingManagerSettings;
        }
    }
}
