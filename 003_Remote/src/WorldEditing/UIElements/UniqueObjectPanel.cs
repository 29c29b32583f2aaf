/*
 * Factory that builds a unique-object panel from the generic world panel prefab, styled in orange
 * tones, with both filter bars hidden and no filter component attached.
 */
using Database.Metadata;
using UnityEngine;
using UI;
using UI.Behaviors;
using UI.UIElements.MetadataPanel;
using Zenject;

namespace WorldEditing.UIElements
{
	public class UniqueObjectPanel : MetadataButtonPanel<UniqueObjectMetadata>
	{
		public new class Factory : IFactory<GameObject, UniqueObjectPanel>
		{
			private readonly DiContainer container;
			private readonly IUIManager uiManager;

			[Inject]
			public Factory(DiContainer container, IUIManager uiManager)
			{
				this.uiManager = uiManager;
				this.container = container;
			}

			public UniqueObjectPanel Create(GameObject prefab)
			{
				WorldMetaButtonPanel prefabPanel = container.InstantiatePrefabForComponent<WorldMetaButtonPanel>(prefab);
				prefabPanel.Colorize(Constants.ApplicationColors.Salmonie, Constants.ApplicationColors.DarkOrange, Constants.ApplicationColors.Amber);
				// The panel component is added to the same object the prefab panel lives on.
				UniqueObjectPanel panel = container.InstantiateComponent<UniqueObjectPanel>(prefabPanel.gameObject);

				prefabPanel.FilterObjectBarColorizer.gameObject.SetActive(false);
				prefabPanel.FilterBarColorizer.gameObject.SetActive(false);
				// Unlike the NPC factory, this one shows the window right away and then activates
				// the panel's first child.
				uiManager.ShowWindow(panel.GetComponent<BaseUIWindow>());
				panel.transform.GetChild(0).gameObject.SetActive(true);
				return panel;
			}
		}
	}
}
