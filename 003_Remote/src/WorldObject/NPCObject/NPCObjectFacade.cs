/*
 * Wraps one placed NPC behind INPCObject and the AI controller interface, forwarding most queries
 * to the NPC data, the saved model, the trigger store and the AI controller. The constructor
 * registers the iso object with the world manager. Tick drives every locally bound ITickable, and
 * Dispose releases every locally bound IDisposable. NPCs never report a blocked area.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Character.Controller;
using Database.Metadata;
using Isometric;
using PlayerCreation.MetadataObject;
using TextManagement.Providers;
using TriggerSystem;
using TriggerSystem.TriggerData;
using UnityEngine;
using WorldEditing;
using WorldEditing.Behavior.Dragging;
using WorldEditing.Models;
using WorldObject.Base;
using Zenject;

namespace WorldObject.NPCObject
{
	public class NPCObjectFacade : BaseObjectFacade, INPCObject, AI.IAiController
	{
		private readonly AIController aiController;
		private readonly Collider2D collider2D;
		private readonly IDisposable[] disposables;
		private readonly IsoBaseController isoBaseController;
		private readonly NPCObjectModel model;
		private readonly NPCObjectData npcObjectData;
		private readonly ITextEntryProvider textEntryProvider;
		/// <summary>
		/// Snapshot of the locally bound tickables, taken once in the constructor.
		/// </summary>
		private readonly ITickable[] tickables;
		private readonly ITriggerable triggerable;
		private readonly WEObjectModel weObjectModel;

		public NPCObjectFacade(NPCObjectModel model,
			GameObject gameObject,
			IsoTools.IsoObject isoObject,
			IsoWorldManager isoWorldManager,
			NPCObjectData npcObjectData,
			ITriggerable triggerable,
			AIController aiController,
			ITextEntryProvider textEntryProvider,
			[Inject(Source = InjectSources.Local)]
			List<ITickable> tickables,
			[InjectOptional] WEObjectModel weObjectModel,
			[Inject(Source = InjectSources.Local)]
			List<IDisposable> disposables,
			[InjectOptional] IsoBaseController isoBaseController,
			[InjectOptional] Collider2D collider2D,
			[InjectOptional] ObjectController objectController) : base(model, gameObject, isoObject, objectController)
		{
			this.model = model;
			this.npcObjectData = npcObjectData;
			this.weObjectModel = weObjectModel;
			this.isoBaseController = isoBaseController;
			this.collider2D = collider2D;
			this.triggerable = triggerable;
			this.aiController = aiController;
			this.textEntryProvider = textEntryProvider;
			// Both lists are copied, so objects bound later are never ticked or disposed by this
			// facade.
			this.tickables = tickables.ToArray();
			this.disposables = disposables.ToArray();
			isoWorldManager.AddIsoObject(isoObject, false);
		}

		public bool AIEnabled
		{
			get => aiController.AIEnabled;
			set => aiController.AIEnabled = value;
		}

		/// <summary>
		/// Subscriptions go straight onto the AI controller's event; the facade keeps no handlers
		/// of its own.
		/// </summary>
		public event EventHandler AIChangedEvent
		{
			add => aiController.AIChangedEvent += value;
			remove => aiController.AIChangedEvent -= value;
		}

		/// <summary>
		/// A new zero vector on every read; the NPC never reserves ground.
		/// </summary>
		public Vector4 OriginBlockedArea => new Vector4(0f, 0f, 0f, 0f);

		public List<Theme> Themes => npcObjectData.Themes;
		public List<Category> Categories => npcObjectData.Categories;
		public bool HasText => textEntryProvider.TextEntry != null;
		public Remote.WebServices.Responses.DataModels.TextEntry TextEntry => textEntryProvider.TextEntry;

		/// <summary>
		/// Prefers the dedicated icon object's sprite, otherwise the first SpriteRenderer under the
		/// data component.
		/// </summary>
		public Sprite Icon => npcObjectData.Icon != null
			? npcObjectData.Icon.GetComponent<SpriteRenderer>().sprite
			: npcObjectData.GetComponentInChildren<SpriteRenderer>().sprite;

		public bool BaseEnabled
		{
			get => isoBaseController.BaseEnabled;
			set => isoBaseController.BaseEnabled = value;
		}

		/// <summary>
		/// Bounds height plus the vertical offset. For example, bounds from 0.2 to 1.7 with offset
		/// 0.1 give 1.6. This reads the optional collider, which the world-edit installer provides
		/// as an IsoBoxCollider.
		/// </summary>
		public float SpriteHeight => collider2D.bounds.max.y - collider2D.bounds.min.y + collider2D.offset.y;

		public NPCObjectModel GetModel()
		{
			return model;
		}

		public void Dispose()
		{
			foreach (var disp in disposables)
			{
				disp.Dispose();
			}
		}

		/// <summary>
		/// Ticks run in the order the container supplied them; an empty set returns at once.
		/// </summary>
		public void Tick()
		{
			if (tickables.Length == 0)
			{
				return;
			}

			foreach (var tickable in tickables)
			{
				tickable.Tick();
			}
		}

		public bool IsSaved
		{
			// Without a world-edit model the NPC always counts as saved, and assignments are
			// ignored.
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
		/// The trigger methods pass straight through to the injected ITriggerable.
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
		/// Created from NPC metadata and a model, unlike decorations, which start from a
		/// GameObject.
		/// </summary>
		public class Factory : PlaceholderFactory<NPCMetadata, NPCObjectModel, INPCObject>
		{
		}
	}
}
