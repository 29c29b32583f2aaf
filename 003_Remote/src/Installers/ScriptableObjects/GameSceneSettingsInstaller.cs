/*
 * Supplies game scene settings from one Unity asset: the iso world, sub-world prefab and
 * pathfinding objects are each bound as an instance, so classes asking for one of these types
 * receive the object edited on the asset.
 */
using System;
using Installers.WebInstallers;
using JetBrains.Annotations;
using UnityEngine;
using Zenject;

namespace Installers.ScriptableObjects
{
    [UsedImplicitly]
    [CreateAssetMenu(fileName = "GameSceneSettingsInstaller", menuName = "Installers/GameSceneSettingsInstaller")]
    public class GameSceneSettingsInstaller : ScriptableObjectInstaller<GameSceneSettingsInstaller>
    {
        public IsoWorldInstaller.Settings IsoWorldSettings;

        public SubWorldPrefabs SubWorlds;
        public PathfindingInstaller.Settings PathfindingSettings;
        public override void InstallBindings()
        {
            Container.BindInstance(IsoWorldSettings);
            Container.BindInstance(SubWorlds);
            Container.BindInstance(PathfindingSettings);
        }
    }

    /// <summary>
    /// Groups the big and small sub-world prefabs so they are injected together as one
    /// SubWorldPrefabs object.
    /// </summary>
    [Serializable]
    public class SubWorldPrefabs
    {
        public GameObject BigSubworld;
        public GameObject SmallSubworld;
    }

}
