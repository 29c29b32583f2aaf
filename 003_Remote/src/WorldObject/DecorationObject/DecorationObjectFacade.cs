/*
 * Wraps one placed decoration, meaning its instantiated GameObject and the collaborators injected
 * from its own container, behind IDecorationObject. Most queries are forwarded to one of four
 * sources: the prefab's static data component, the saved model, the trigger store, or the optional
 * light and base controllers. The constructor registers the iso object with the world manager.
 * Select records the area the object blocks before running the base selection logic. Dispose
 * releases everything bound as IDisposable in the local container.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Database.Metadata;
using Database.Save;
using Isometric;
using Lights;
using TextManagement.Providers;
using TriggerSystem;
using TriggerSystem.TriggerData;
using UnityEngine;
using Utils;
using WorldEditing;
using WorldEditing.Behavior.Dragging;
using WorldEditing.Models;
using WorldObject.Base;
using Zenject;

namespace WorldObject.DecorationObject
{
	public class DecorationObjectFacade : BaseObjectFacade, IDecorationObject
	{
		/// <summary>
		/// Box colliders on the prefab; SpriteHeight relies on it having exactly one.
		/// </summary>
		private readonly List<BoxCollider2D> boxColliders;
		private readonly DecorationObjectData decorationObjectData;
		/// <summary>
		/// Snapshot of the locally bound disposables, taken once in the constructor.
		/// </summary>
		private readonly IDisposable[] disposables;
		private readonly IsoBaseController isoBaseController;
		private readonly ILightable lightable;
		private readonly DecorationObjectModel model;
		private readonly ITextEntryProvider textEntryProvider;
		private readonly ITriggerable triggerable;
		private readonly WEObjectModel weObjectModel;

		public DecorationObjectFacade(DecorationObjectModel model,
			GameObject gameObject,
			IsoTools.IsoObject isoObject,
			ITriggerable triggerable,
			IsoWorldManager isoWorldManager,
			DecorationObjectData decorationObjectData,
			List<BoxCollider2D> boxColliders,
			[Inject(Source = InjectSources.Local)]
			List<IDisposable> disposables,
			ITextEntryProvider textEntryProvider,
			[InjectOptional] ILightable lightable,
			[InjectOptional] IsoBaseController isoBaseController,
			[InjectOptional] WEObjectModel weObjectModel,
			[InjectOptional] ObjectController objectController) : base(model, gameObject, isoObject, objectController)
		{
			this.model = model;
			this.decorationObjectData = decorationObjectData;
			this.boxColliders = boxColliders;
			this.weObjectModel = weObjectModel;
			this.isoBaseController = isoBaseController;
			this.triggerable = triggerable;
			this.textEntryProvider = textEntryProvider;
			// ToArray copies the injected list, so Dispose only reaches the disposables present at
			// construction.
			this.disposables = disposables.ToArray();
			this.lightable = lightable;
			// Registration happens as soon as the facade is built, which the installer forces by
			// binding it NonLazy.
			isoWorldManager.AddIsoObject(isoObject, false);
		}

		public ChainableConnections ChainableConnections
		{
			get => model.ChainableConnections;
			set => model.ChainableConnections = value;
		}

		public bool IsChainable => decorationObjectData.IsChainable;

		/// <summary>
		/// Exactly one box collider means its height is used directly; with zero or several, the
		/// height of the combined sprite renderer bounds is used instead.
		/// </summary>
		public float SpriteHeight => boxColliders.Count == 1
			? boxColliders[0].size.y
			: GameOb.GetSpriteRenderersBounds().size.y;

		public bool IsWalkable => decorationObjectData.IsWalkable;
		/// <summary>
		/// True only when the optional ILightable was bound in this object's container; every light
		/// method below depends on it.
		/// </summary>
		public bool IsLightable => lightable != null;

		public DecorationObjectModel GetModel()
		{
			return model;
		}

		/// <summary>
		/// Only assigned by Select, so it stays at its default until the object has been selected
		/// once.
		/// </summary>
		public Vector4 OriginBlockedArea { get; private set; }

		public List<Theme> Themes => decorationObjectData.Themes;
		public List<Category> Categories => decorationObjectData.Categories;
		public bool HasText => textEntryProvider.TextEntry != null;
		public Remote.WebServices.Responses.DataModels.TextEntry TextEntry => textEntryProvider.TextEntry;

		/// <summary>
		/// Uses the renderer on the dedicated icon object when one is set, otherwise the first
		/// SpriteRenderer found under the data component.
		/// </summary>
		public Sprite Icon => decorationObjectData.Icon != null
			? decorationObjectData.Icon.GetComponent<SpriteRenderer>().sprite
			: decorationObjectData.GetComponentInChildren<SpriteRenderer>().sprite;

		/// <summary>
		/// Forwards to the optionally injected base controller.
		/// </summary>
		public bool BaseEnabled
		{
			get => isoBaseController.BaseEnabled;
			set => isoBaseController.BaseEnabled = value;
		}

		/// <summary>
		/// Disposes in the order the container supplied the list.
		/// </summary>
		public void Dispose()
		{
			foreach (var disp in disposables)
			{
				disp.Dispose();
			}
		}

		public override void Select()
		{
			// Walkable objects block nothing, so the area is all zeros; otherwise it packs
			// position and size as (x, y, width, height). For example, position (3, 4) and size
			// (2, 1) give (3, 4, 2, 1). This runs before base.Select, so it records the area as it
			// stood when selection began.
			OriginBlockedArea = IsWalkable ? new Vector4(0, 0, 0, 0) : new Vector4(Position.x, Position.y, Size.x, Size.y);
			base.Select();
		}

		public bool IsSaved
		{
			// Without a world-edit model the object always counts as saved, and assignments are
			// silently ignored.
			get => weObjectModel == null || weObjectModel.Confirmed;
			set
			{
				if (weObjectModel != null)
				{
					weObjectModel.Confirmed = value;
				}
			}
		}

		/// <summary>
		/// The trigger methods below pass straight through to the injected ITriggerable and return
		/// its results unchanged.
		/// </summary>
		public void AddTriggerResultData(TriggerResultData triggerResultData)
		{
			triggerable.AddTriggerResultData(triggerResultData);
		}

		public IList<TriggerResultData> GetTriggerResultData()
		{
			return triggerable.GetTriggerResultData();
		}

		public IList<TriggerResultData> GetTriggerResultData(Func<TriggerResultData, bool> predicate)
		{
			return triggerable.GetTriggerResultData(predicate);
		}

		public int RemoveTriggerResultData(Predicate<TriggerResultData> predicate)
		{
			return triggerable.RemoveTriggerResultData(predicate);
		}

		/// <summary>
		/// The light methods do nothing when the object has no lights.
		/// </summary>
		public void TurnLightsOn()
		{
			if (lightable == null)
			{
				return;
			}

			lightable.TurnLightsOn();
		}

		public void TurnLightsOff()
		{
			if (lightable == null)
			{
				return;
			}

			lightable.TurnLightsOff();
		}

		public void ToggleLights()
		{
			if (lightable == null)
			{
				return;
			}

			lightable.ToggleLights();
		}

		public bool GetLightState()
		{
			// Reports off for objects without lights instead of failing.
			return lightable != null && lightable.GetLightState();
		}

		/// <summary>
		/// Created from an instantiated GameObject and a model; the result is exposed only as
		/// IDecorationObject.
		/// </summary>
		public class Factory : PlaceholderFactory<GameObject, DecorationObjectModel, IDecorationObject>
		{
		}
	}
}
