/*
 * Handles an NPC in edit mode. Select starts the character's drag and attaches a fresh
 * selection-indicator prefab drawn with the overlay material. Deselect stops the drag, removes the
 * indicator and clears the tint. Placeability is shown by tinting the NPC's sprites or the
 * indicator, and position confirmation always returns false.
 */
using Character.Controller;
using Constants;
using IsoTools;
using Remote.WebServices.Responses.DataModels;
using TextManagement;
using TextManagement.Providers;
using UnityEngine;
using Utils;
using WorldEditing.Models;
using WorldObject.Passage;
using Zenject;
using Color = UnityEngine.Color;
using Object = UnityEngine.Object;

namespace WorldEditing.Interactions
{
	public class EditNPCInteraction: BaseWorldEditInteraction
	{
		private GameObject indicator;
		
		private DiContainer diContainer;
		private Installers.WorldEditingInstaller.Settings worldEditSettings;
		private CharacterActionController characterActionController;
		
		[Inject]
		private void Construct(DiContainer diContainer, Installers.WorldEditingInstaller.Settings worldEditSettings, CharacterActionController characterActionController)
		{
			this.diContainer = diContainer;
			this.worldEditSettings = worldEditSettings;
			this.characterActionController = characterActionController;
		}

		#region Interaction callbacks
		
		public override void Select()
		{
			characterActionController.StartDrag();
			// An existing indicator is destroyed first so that reselecting does not stack
			// indicators.
			if (indicator != null)
			{
				DestroyIndicator();
			}

			indicator = diContainer.InstantiatePrefab(worldEditSettings.NpcSelectedPrefab);
			indicator.transform.SetParent(transform, false);
			SpriteRenderer selectedSpriteRenderer = indicator.GetComponent<SpriteRenderer>();
			selectedSpriteRenderer.material = worldEditSettings.ObjectOverlayMaterial;
			// Reading .material gives this renderer its own material instance, so the queue change
			// leaves the shared overlay asset untouched. Queue 4000 is Unity's Overlay queue,
			// drawn after geometry and transparent objects.
			selectedSpriteRenderer.material.renderQueue = 4000;
		}

		public override void Deselect()
		{
			characterActionController.StopDrag();
			DestroyIndicator();
			// Opaque white leaves sprite colors unchanged, removing any earlier tint.
			gameObject.ColorizeAllSprites(new Color32(255, 255, 255, 255));
		}

		public override void MarkPlaceable()
		{
			gameObject.ColorizeAllSprites(new Color32(255, 255, 255, 255));
			if (indicator != null)
			{
				indicator.GetComponent<SpriteRenderer>().color = ColorPalette.WORLDEDIT_INDICATOR_SELECTION;
			}
		}

		public override void MarkUnplaceable()
		{
			gameObject.ColorizeAllSprites(ColorPalette.WORLDEDIT_INDICATOR_WRONG);
		}

		public override bool TryConfirmPosition()
		{
			// Different behavior, "confirming" is automatic
			return false;
		}

		#endregion
		
		private void DestroyIndicator()
		{
			if (indicator != null)
			{
				Object.Destroy(indicator);
			}
		}
	}
}
