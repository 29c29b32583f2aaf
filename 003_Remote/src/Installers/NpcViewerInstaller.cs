/*
 * Prepares a viewer scene's container with filterable metadata lists for decorations, NPCs and
 * unique objects, each built once by its factory, plus metadata, scene object and UI managers.
 */
using Database;
using Database.Metadata;
using Isometric;
using SceneObjectManagement;
using UI;
using UI.Screens;
using UI.UIElements;
using Utils;
using Zenject;

namespace Installers
{
    public class NpcViewerInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<FilterableList<DecorationObjectMetadata>>()
                .FromFactory<DecorationObjectListFactory>().AsSingle();
            Container.Bind<FilterableList<INPCMetadata>>()
                .FromFactory<NPCListFactory>().AsSingle();
            Container.Bind<FilterableList<UniqueObjectMetadata>>()
                .FromFactory<MetadataListFactory<UniqueObjectMetadata>>().AsSingle();
            Container.Bind<MetadataManager>().AsSingle();
            Container.Bind<ISceneObjectManager>().To<SceneObjectManager>().AsSingle();
            // Adds the iso world bindings into this same container.
            Container.Install<IsoWorldInstaller>();
            Container.Bind<IUIManager>().To<UIManager>().AsSingle();
        }
    }
}
