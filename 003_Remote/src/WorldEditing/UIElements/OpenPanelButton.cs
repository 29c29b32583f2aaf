/*
 * Base click handler for buttons that open a metadata panel. Each subclass's injected Construct
 * sets PanelFactory. The first click creates the panel, parents it under the nearest parent
 * Canvas, and shows it as the only window through IUIManager.
 */
using Installers;
using UI;
using UI.Behaviors;
using UI.UIElements.MetadataPanel;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;
using Database.Metadata;

namespace WorldEditing.UIElements
{
    public abstract class OpenPanelButton<TMetadata> : MonoBehaviour, IPointerClickHandler
        where TMetadata : IMetadata
    {
        /// <summary>
        /// Must be set by the subclass's injection before the first click, because OnPointerClick
        /// calls Create on it without a check.
        /// </summary>
        protected PanelFactory<TMetadata> PanelFactory;
        private MetadataButtonPanel<TMetadata> panel;
        private WorldEditingInstaller.Settings settings;
        private IUIManager uiManager;

        #region Construct

        [Inject]
        private void Construct(IUIManager uiManager, WorldEditingInstaller.Settings settings)
        {
            this.uiManager = uiManager;
            this.settings = settings;
        }

        #endregion

        #region Behaviors

        public void OnPointerClick(PointerEventData eventData)
        {
            // The panel is created once and reused. A later click while it is already active does
            // nothing, and otherwise every window is hidden and the panel is shown again.
            if (panel == null)
            {
                panel = PanelFactory.Create(settings.ObjectPanel);
                panel.transform.SetParent(GetComponentInParent<Canvas>().transform, false);
                uiManager.HideAllWindow();
                uiManager.ShowWindow(panel.GetComponent<BaseUIWindow>());
            }
            else
            {
                if (panel.gameObject.activeSelf) return;
                uiManager.HideAllWindow();
                uiManager.ShowWindow(panel.GetComponent<BaseUIWindow>());
            }
        }

        #endregion
    }
}
