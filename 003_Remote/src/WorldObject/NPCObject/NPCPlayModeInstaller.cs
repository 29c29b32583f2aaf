/*
 * In play mode an NPC gets a pathfinding agent, a rigidbody added immediately, and a decision
 * component taken from a fresh instance of the friendly AI prefab.
 */
using Installers.ScriptableObjects;
using Isometric.Pathfinding.Agents;
using IsoTools.Physics;
using TenPN.DecisionFlex;
using UnityEngine;
using Zenject;

namespace WorldObject.NPCObject
{
    public class NPCPlayModeInstaller : Installer<NPCPlayModeInstaller>
    {
        [Inject]
        private CharacterPrefabs characterPrefabs;

        [Inject]
        private GameObject gameObject;

        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<IsoAgent>().AsSingle();
            Container.Bind<IsoRigidbody>().FromNewComponentOn(gameObject).AsSingle().NonLazy();
            // Each NPC container instantiates its own copy of the prefab.
            Container.Bind<global::TenPN.DecisionFlex.DecisionFlex>().FromComponentInNewPrefab(characterPrefabs.friendlyAI).AsSingle();
        }
    }
}
