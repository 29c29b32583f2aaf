/*
 * Catalogue button bound to UniqueObjectMetadata. It is created through its nested CustomFactory
 * from the unique object prefab named in the world editing installer settings.
 */
using Database.Metadata;
using Events;
using Installers;
using UI.UIElements.MetadataPanel;
using UnityEngine.EventSystems;
using I2.Loc;
using RSG;
using WorldEditing.Models;
using Worlds;
using Zenject;

namespace WorldEditing.UIElements
{
    public class AddUniqueObjectButton : MetadataButton<UniqueObjectMetadata>, IPointerClickHandler
    {
        [Inject]
        private WorldController world;
        [Inject]
        private WEStateModel weStateModel;

        public void OnPointerClick(PointerEventData eventData)
        {}

        public class CustomFactory : IFactory<UniqueObjectMetadata, AddUniqueObjectButton>
        {
            private readonly DiContainer diContainer;
            private readonly WorldEditingInstaller.Settings settings;

            public CustomFactory(DiContainer diContainer, WorldEditingInstaller.Settings settings)
            {
                this.diContainer = diContainer;
                this.settings = settings;
            }

            /// <summary>
            /// The container instantiates the configured prefab and injects it, including the
            /// WorldController and WEStateModel fields, before this method returns it.
            /// </summary>
            public AddUniqueObjectButton Create(UniqueObjectMetadata param)
            {
                AddUniqueObjectButton instance =
                    diContainer.InstantiatePrefabForComponent<AddUniqueObjectButton>(
                        settings.AddUniqueObjectButtonPrefab);

                // This class derives directly from MetadataButton rather than
                // AddWorldEditObjectButtons, so the price handling in that class does not run when
                // Metadata is set here.
                instance.Metadata = param;
                return instance;
            }
        }
    }
}
