/*
 * Binds a bundle of character prefabs, set on one Unity asset, into the Zenject container, so
 * classes inject the whole CharacterPrefabs object rather than separate prefabs.
 */
using System;
using Installers.WebInstallers;
using JetBrains.Annotations;
using UnityEngine;
using Zenject;

namespace Installers.ScriptableObjects
{
    [UsedImplicitly]
    [CreateAssetMenu(fileName = "CharacterSettingsInstaller", menuName = "Installers/CharacterSettingsInstaller")]
    public class CharacterSettingsInstaller : ScriptableObjectInstaller<CharacterSettingsInstaller>
    {
        public CharacterPrefabs characterPrefabs;
        public override void InstallBindings()
        {
            Container.BindInstance(characterPrefabs);
        }
    }

    /// <summary>
    /// Serializable so Unity shows and saves these two references inside the installer asset, where
    /// they are filled in by hand.
    /// </summary>
    [Serializable]
    public class CharacterPrefabs
    {
        public GameObject characterTemplatePrefab;
        public TenPN.DecisionFlex.DecisionFlex friendlyAI;
    }
}
