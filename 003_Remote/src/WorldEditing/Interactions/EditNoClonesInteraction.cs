/*
 * Highlights a world object during editing by tinting its sprites and swapping their materials.
 * Select tints the sprites and, once per selection, replaces every SpriteRenderer material under
 * the visual container (or the object itself) with the overlay material, keeping the originals.
 * Deselect restores those materials and clears the tint. Bulldoze and placeability states map to
 * tint colors, and receiving an NPC is signalled in amber.
 */
using System.Collections.Generic;
using UnityEngine;
using Utils;
using WorldEditing.Behavior;
using WorldObject;
using Zenject;

namespace WorldEditing.Interactions
{
	public class EditNoClonesInteraction: BaseWorldEditInteraction, IReceiveNpcObject
	{
		/// <summary>
		/// Original materials saved by Select so Deselect can restore them.
		/// </summary>
		private readonly List<RendererMaterial> rendererMaterials = new List<RendererMaterial>();
		
		private Installers.WorldEditingInstaller.Settings worldEditSettings;
		
		private IsoVisualContainer isoVisualContainer;
		
		[Inject]
		private void Construct(Installers.WorldEditingInstaller.Settings worldEditSettings)
		{
			this.worldEditSettings = worldEditSettings;
		}
		
		public void HighlightWhenCanReceive()
		{
			gameObject.ColorizeAllSprites(Constants.ColorPalette.AMBER);
		}

		#region Interaction callbacks

		void Start()
		{
			isoVisualContainer = gameObject.GetComponentInChildren<IsoVisualContainer>();
		}

		public override void Select()
		{
			gameObject.ColorizeAllSprites(Constants.ColorPalette.WORLDEDIT_SELECTION);
			GameObject referenceObject = isoVisualContainer != null ? isoVisualContainer.gameObject : gameObject;
			// Without this guard a second Select would record the overlay materials as the
			// originals.
			if (rendererMaterials.Count == 0)
			{
				// Passing true includes renderers on inactive children.
				SpriteRenderer[] spriteRenderers = referenceObject.GetComponentsInChildren<SpriteRenderer>(true);
				foreach (SpriteRenderer spriteRenderer in spriteRenderers)
				{
					rendererMaterials.Add(new RendererMaterial(spriteRenderer, spriteRenderer.material));
					spriteRenderer.material = worldEditSettings.ObjectOverlayMaterial;
					spriteRenderer.material.renderQueue = 4000;
				}
			}
		}

		public override void Deselect()
		{
			foreach (RendererMaterial rendererMaterial in rendererMaterials)
			{
				rendererMaterial.Renderer.material = rendererMaterial.Material;
				// -1 makes the material use its shader's render queue again.
				rendererMaterial.Renderer.material.renderQueue = -1;
			}
			rendererMaterials.Clear();
			gameObject.ColorizeAllSprites(new Color32(255, 255, 255, 255));
		}
		
		public override void BulldozeStart()
		{
			gameObject.ColorizeAllSprites(Constants.ColorPalette.WORLDEDIT_WRONG);
		}

		public override void BulldozeStop()
		{
			gameObject.ColorizeAllSprites(new Color32(255, 255, 255, 255));
		}

		public override void MarkPlaceable()
		{
			gameObject.ColorizeAllSprites(Constants.ColorPalette.WORLDEDIT_SELECTION);
		}

		public override void MarkUnplaceable()
		{
			gameObject.ColorizeAllSprites(Constants.ColorPalette.WORLDEDIT_WRONG);
		}

		public override bool TryConfirmPosition()
		{
			// Different behavior, "confirming" is automatic 
			return false;
		}
		
		#endregion

		/// <summary>
		/// Pairs a renderer with the material it had before the overlay.
		/// </summary>
		private struct RendererMaterial
		{
			public readonly SpriteRenderer Renderer;
			public readonly Material Material;

			public RendererMaterial(SpriteRenderer renderer, Material material)
			{
				Renderer = renderer;
				Material = material;
			}
		}
	}
}
