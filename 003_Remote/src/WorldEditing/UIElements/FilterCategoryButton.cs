/*
 * A filter button that holds a Category and, each time the category is set, takes the matching
 * icon from the injected CategoryIcons. CustomFactory instantiates a given prefab through the
 * container, which injects the settings, and only then sets the category, so the icon lookup has
 * its settings. Factory is the Zenject placeholder factory that FilterCategoryBar receives to
 * create these buttons.
 */
using Database.Metadata;
using Installers.ScriptableObjects;
using UnityEngine;
using Zenject;
using UI.Behaviors;
using UnityEngine.UI;
using WorldEditing.UIElements;

namespace WorldEditing.UIElements
{
    public class FilterCategoryButton : MonoBehaviour
    {
        /// <summary>
        /// The image whose sprite the Category setter replaces. FilterCategoryBar also sets it
        /// directly for the "all" button.
        /// </summary>
        public Image Icon;
        private WorldEditSettingsInstaller.CategoryIcons settings;
        private Category category;

        [Inject]
        private void Construct(WorldEditSettingsInstaller.CategoryIcons settings)
        {
            this.settings = settings;
        }

        public Category Category
        {
            get { return category; }
            set
            {
                category = value;
                // A value without a case keeps whatever sprite Icon already had.
                switch (category)
                {
                    case Category.Building:
                        Icon.sprite = settings.Building;
                        break;
                    case Category.Vegetation:
                        Icon.sprite = settings.Vegetation;
                        break;
                    case Category.Animal:
                        Icon.sprite = settings.Animal;
                        break;
                    case Category.Transport:
                        Icon.sprite = settings.Transport;
                        break;
                    case Category.Chainables:
                        Icon.sprite = settings.Chainable;
                        break;
                    case Category.Small:
                        Icon.sprite = settings.Small;
                        break;
                    case Category.Light:
                        Icon.sprite = settings.Light;
                        break;
                }
            }
        }

        public class CustomFactory : IFactory<Category, FilterCategoryButton>
        {
            private readonly DiContainer container;
            private readonly GameObject prefab;

            [Inject]
            public CustomFactory(DiContainer container, GameObject prefab)
            {
                this.container = container;
                this.prefab = prefab;
            }

            public FilterCategoryButton Create(Category param)
            {
                // Injection happens during instantiation, so settings is available when the
                // Category setter runs on the next line.
                FilterCategoryButton instance = container.InstantiatePrefabForComponent<FilterCategoryButton>(prefab);
                instance.Category = param;
                return instance;
            }
        }

        /// <summary>
        /// Takes a Category and returns a FilterCategoryButton. FilterCategoryBar.Construct calls
        /// Create once for each button, including the "all" button.
        /// </summary>
        public class Factory : PlaceholderFactory<Category, FilterCategoryButton>
        {
            [Inject]
            public Factory()
            {
            }
        }
    }
}
