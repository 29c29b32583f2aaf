/*
 * Factory that assembles an NPC metadata panel from a generic world panel prefab: it instantiates
 * the prefab, switches it to NPC mode, attaches the panel and an NPC theme filter, restyles it in
 * pink tones and wires the window events to the panel.
 */
using System.Collections.Generic;
using Database.Metadata;
using UnityEngine;
using UnityEngine.UI;
using UI.Behaviors;
using UI.UIElements.MetadataPanel;
using Zenject;
using Constants;
using Remote.WebServices.Responses.DataModels;

namespace WorldEditing.UIElements
{
	public class NPCObjectPanel : MetadataButtonPanel<INPCMetadata>
	{
		public new class Factory : IFactory<GameObject, NPCObjectPanel>
		{
			private readonly DiContainer container;

			[Inject]
			public Factory(DiContainer container)
			{
				this.container = container;
			}

			public NPCObjectPanel Create(GameObject prefab)
			{
				WorldMetaButtonPanel prefabPanel = container.InstantiatePrefabForComponent<WorldMetaButtonPanel>(prefab);
				prefabPanel.PanelType = WorldMetaButtonPanel.WorldMetaButtonPanelType.NPC;
				NPCObjectPanel panel = container.InstantiateComponent<NPCObjectPanel>(prefabPanel.gameObject);

				// The extra argument fills FilterThemeBar.Construct's ApplicationColors parameter,
				// so selected theme buttons are coloured OldRose.
				container.InstantiateComponent<NPCFilter>(prefabPanel.FilterBarColorizer.gameObject, new List<object>() { ApplicationColors.OldRose });
				prefabPanel.FilterObjectBarColorizer.gameObject.SetActive(false);
				prefabPanel.FilterBarColorizer.gameObject.GetComponent<Image>().sprite = prefabPanel.RoundCorners;

				prefabPanel.Colorize(ApplicationColors.SweetPink,ApplicationColors.Cerise, ApplicationColors.OldRose);
				// The handlers come from the NPCObjectPanel found on the same object the panel was
				// just added to.
				panel.GetComponent<BaseUIWindow>().WindowReady += prefabPanel.gameObject.GetComponent<NPCObjectPanel>().OnWindowReady;
				panel.GetComponent<BaseUIWindow>().WindowClosed += prefabPanel.gameObject.GetComponent<NPCObjectPanel>().OnWindowClosed;

				return panel;
			}
		}
	}
}
