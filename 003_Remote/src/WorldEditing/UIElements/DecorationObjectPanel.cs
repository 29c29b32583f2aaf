/*
 * Builds the decoration object catalogue panel from a prefab. The factory instantiates the prefab
 * through the container and adds a DecorationObjectPanel component. It marks the panel as a
 * world-object panel, deactivates it, and attaches a colour filter and a category filter bar. It
 * then routes the window's ready and closed events to the panel and applies the three panel
 * colours.
 */
using System.Collections.Generic;
using Constants;
using UI.Behaviors;
using UI.UIElements.MetadataPanel;
using UnityEngine;
using Zenject;
using WorldEditing.UIElements;

namespace WorldEditing.UIElements
{
    public class DecorationObjectPanel : MetadataButtonPanel<Database.Metadata.DecorationObjectMetadata>
    {
        [Inject]
        public DecorationObjectPanel()
        {}
        public class Factory : IFactory<GameObject, DecorationObjectPanel>
        {
            private readonly DiContainer container;

            [Inject]
            public Factory(DiContainer container)
            {
                this.container = container;
            }

            public DecorationObjectPanel Create(GameObject prefab)
            {
                GameObject instance = container.InstantiatePrefab(prefab);
                // The panel component is added at runtime by the container, so it is injected like
                // the rest of the prefab.
                var isoObjectPanel = container.InstantiateComponent<DecorationObjectPanel>(instance);

                var worldMetaButtonPanel = instance.GetComponent<WorldMetaButtonPanel>();
                worldMetaButtonPanel.PanelType = WorldMetaButtonPanel.WorldMetaButtonPanelType.Worldobject;

                // Deactivated before the filter components are added, so the category bar's
                // OnEnable layout coroutine starts only once the panel is shown.
                instance.SetActive(false);

                // The extra argument list supplies ApplicationColors.Atoll to the
                // WorldObjectFilter as an injected value.
                container.InstantiateComponent<WorldObjectFilter>(worldMetaButtonPanel.FilterBarColorizer.gameObject, new List<object>(){ApplicationColors.Atoll});
                // Uses the closed WorldFilter subtype because the category bar is generic and a
                // concrete component type is needed here.
                container.InstantiateComponent<FilterCategoryBar<Database.Metadata.DecorationObjectMetadata>.WorldFilter>(worldMetaButtonPanel.FilterObjectBarColorizer.gameObject);

                // The panel's ready and closed handlers are wired to the window's events so the
                // panel reacts when the window opens and closes.
                isoObjectPanel.GetComponent<BaseUIWindow>().WindowReady += instance.GetComponent<DecorationObjectPanel>().OnWindowReady;
                isoObjectPanel.GetComponent<BaseUIWindow>().WindowClosed += instance.GetComponent<DecorationObjectPanel>().OnWindowClosed;

                worldMetaButtonPanel.Colorize(ApplicationColors.ElectricBlue, ApplicationColors.BostonBlue, ApplicationColors.Atoll);

                return isoObjectPanel;
            }
        }
    }
}
