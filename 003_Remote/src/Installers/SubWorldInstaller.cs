/*
 * Builds the container for a single subworld. It supplies the subworld model, saving and loading,
 * world-object factories, lights and passages. It then adds either the play-mode or the edit-mode
 * services, chosen by the "IsPlayMode" flag. Last, it picks a demo or a live remote bridge,
 * depending on DemoManager.DemoMode. All of these decisions are read from values injected from the
 * parent container before InstallBindings runs.
 */
using Database.Save;
using Demo;
using Demo.Installer;
using Installers;
using Lights;
using Remote.WebServices.Responses.DataModels;
using SceneObjectManagement;
using Worlds;
using Worlds.Interfaces;
using Worlds.Models;
using WorldObject;
using WorldObject.DecorationObject;
using WorldObject.NPCObject;
using WorldObject.Passage;
using Zenject;
using UnityEngine;

namespace Installers
{
    public class SubWorldInstaller : MonoInstaller
    {

        [Inject]
        private DemoManager demoManager;

        /// <summary>
        /// The bool is taken by its "IsPlayMode" id, so other bool bindings in the parent do not
        /// affect it.
        /// </summary>
        [Inject(Id = "IsPlayMode")]
        private bool isPlayMode;
        
        [Inject]
        private SubWorldModel model;

        [Inject]
        private int PrevSubWorld;

        [Inject] 
        private Settings settings;

        public override void InstallBindings()
        {
            // A model the parent already has is reused as it is. Otherwise this container creates
            // a single SubWorldModel of its own.
            if(model!=null) {
                Container.BindInstance(model);
            } else {
                // The SubWorldEntity binding is restricted to SubWorldModel, and it is transient,
                // so each model gets a new entity that no other type can resolve.
                Container.Bind<SubWorldEntity>().AsTransient().WhenInjectedInto<SubWorldModel>();
                Container.Bind<SubWorldModel>().AsSingle();
            }

            // The int arrives without an id and is re-exposed with the "PrevSubWorld" id, so
            // consumers here must ask for it by that id.
            Container.BindInstance(PrevSubWorld).WithId("PrevSubWorld");

            Container.Bind<SubWorldSaver>().AsSingle();
            Container.Bind<SubWorldLoader>().AsSingle();
            WorldObjectInstaller();

            Container.BindInterfacesAndSelfTo<LightManager>().AsSingle();

            // NonLazy makes the PassageManager exist as soon as the container starts, even if
            // nothing requests it.
            Container.BindInterfacesAndSelfTo<PassageManager>().AsSingle().NonLazy();

            IsoWorldInstaller.Install(Container);
            if (isPlayMode)
            {
                SubWorldPlayModeInstaller.Install( Container );
            }
            else
            {
                SubWorldEditModeInstaller.Install( Container );
            }
            
            // In demo mode the bridge comes from a subcontainer built by DemoWorldEditInstaller.
            // Otherwise the concrete SubWorldRemoteBridge is used.
            if(demoManager.DemoMode)
                Container.Bind<ISubWorldRemoteBridge>().FromSubContainerResolve().ByInstaller<DemoWorldEditInstaller>().AsSingle();
            else
                Container.Bind<ISubWorldRemoteBridge>().To<SubWorldRemoteBridge>().AsSingle();
        }

        private void WorldObjectInstaller()
        {
            Container.BindInterfacesAndSelfTo<SceneObjectManager>().AsSingle().NonLazy();
            
            // Each created decoration, NPC or passage gets its own subcontainer, filled by the
            // named installer, which receives the Create arguments and returns the facade
            // interface.
            Container.BindFactory<UnityEngine.GameObject, DecorationObjectModel, IDecorationObject, DecorationObjectFacade.Factory>()
                .FromSubContainerResolve().ByInstaller<DecorationObjectInstaller>();
            
            Container.BindFactory<Database.Metadata.NPCMetadata, NPCObjectModel, INPCObject, NPCObjectFacade.Factory>()
                .FromSubContainerResolve().ByInstaller<NPCObjectInstaller>();
            
            Container.BindFactory<GameObject, PassageType, IPassage, PassageFacade.Factory>().FromSubContainerResolve()
                .ByInstaller<PassageInstaller>();
            
            // The custom factory class decides how to build the IsoObject from the given
            // GameObject, instead of Zenject's default construction.
            Container.BindFactory<GameObject, IsoTools.IsoObject, 
                GenericIsoObjectFactory>().FromFactory<CustomGenericIsoObjectFactory>();
            
            Container.BindFactory<GameObject, IsoTools.IsoObject,
                PassageBlockerFactory>().FromFactory<CustomPassageBlockerFactory>();
        }

        [System.Serializable]
        public class Settings
        {
            public Sprite PassageLeft;
            public Sprite PassageRight;
        }

    }
}
