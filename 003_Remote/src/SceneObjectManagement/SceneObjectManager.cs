/*
 * Creates world objects from metadata and keeps a registry of them keyed by instance ID, with
 * typed views of decoration objects and NPCs. Generation methods load the prefab through the asset
 * loader (NPCs skip loading) and build the object with a factory; they do not register it, so
 * callers add results with AddToObjectList. The typed views are built lazily from the registry and
 * dropped by InvalidateCaches, which also raises CollectionsUpdatedEvent after changes and
 * generations. Decoration objects and NPCs whose own metadata fails fall back to fixed fallback
 * metadata, and Tick drives every cached NPC.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using AssetManagement;
using Database;
using Database.Metadata;
using IsoTools;
using RSG;
using UnityEngine;
using Utils;
using WorldObject;
using WorldObject.DecorationObject;
using WorldObject.NPCObject;
using WorldObject.Passage;
using Zenject;
using Debug = UnityEngine.Debug;

namespace SceneObjectManagement
{
	public class SceneObjectManager : IDisposable, ITickable, ISceneObjectManager
	{
		/// <summary>
		/// Metadata ids for the fallback decoration object and the fallback NPC, resolved once in
		/// the constructor.
		/// </summary>
		const int TRAFFIC_CONE_ID = 1080369321;
		const int STOP_SIGN_LADY_ID = -129544202;

		public event EventHandler CollectionsUpdatedEvent;

		/// <summary>
		/// Null means stale; the property rebuilds it on the next read.
		/// </summary>
		private ReadOnlyDictionary<Guid, IDecorationObject> decorationObjectsCache;
		public ReadOnlyDictionary<Guid, IDecorationObject> DecorationObjects
		{
			get
			{
				return decorationObjectsCache ?? (decorationObjectsCache = GenerateCache<IDecorationObject>());
			}
		}
		
		private ReadOnlyDictionary<Guid, INPCObject> npcCache;
		public ReadOnlyDictionary<Guid, INPCObject> NPCs
		{
			get
			{
				return npcCache ?? (npcCache = GenerateCache<INPCObject>());
			}
		}

		/// <summary>
		/// The registry itself, keyed by InstanceId; both typed views are derived from it.
		/// </summary>
		private readonly IDictionary<Guid, IWorldObject> worldObjects = new Dictionary<Guid, IWorldObject>();
		public ReadOnlyDictionary<Guid, IWorldObject> WorldObjects
		{
			get
			{
				// A read-only wrapper over the live dictionary, so later changes show through it;
				// the typed views, by contrast, are copies.
				return new ReadOnlyDictionary<Guid, IWorldObject>(worldObjects);
			}
		}

		private readonly AssetLoader assetLoader;
		private readonly DatabaseManager databaseManager;
		private readonly DecorationObjectFacade.Factory decorationObjectFactory;
		private readonly GenericIsoObjectFactory genericIsoObjectFactory;
		private readonly MetadataManager metadataManager;
		private readonly NPCObjectFacade.Factory npcFactory;
		private readonly PassageBlockerFactory passageBlockerFactory;
		private readonly PassageFacade.Factory passageFactory;
		private readonly NPCMetadata stopSignLadyMetadata;
		private readonly DecorationObjectMetadata trafficConeMetadata;

		[Inject]
		protected SceneObjectManager(
			AssetLoader assetLoader,
			DatabaseManager databaseManager,
			MetadataManager metadataManager,
			NPCObjectFacade.Factory npcFactory,
			DecorationObjectFacade.Factory decorationObjectFactory,
			PassageFacade.Factory passageFactory,
			GenericIsoObjectFactory genericIsoObjectFactory,
			PassageBlockerFactory passageBlockerFactory
		)
		{
			this.databaseManager = databaseManager;
			this.npcFactory = npcFactory;
			this.passageFactory = passageFactory;
			this.genericIsoObjectFactory = genericIsoObjectFactory;
			this.passageBlockerFactory = passageBlockerFactory;
			this.assetLoader = assetLoader;
			this.metadataManager = metadataManager;
			this.decorationObjectFactory = decorationObjectFactory;

			this.trafficConeMetadata = metadataManager.GetMetadata<DecorationObjectMetadata>(TRAFFIC_CONE_ID);
			this.stopSignLadyMetadata = metadataManager.GetMetadata<NPCMetadata>(STOP_SIGN_LADY_ID);
		}

		/// <summary>
		/// Disposes every registered object but leaves them in the dictionary.
		/// </summary>
		public void Dispose()
		{
			databaseManager.Dispose();
			foreach (var worldObject in worldObjects.Values)
			{
				worldObject.Dispose();
			}
		}

		/// <summary>
		/// Two failure paths lead to the traffic cone with the same model: missing metadata or a
		/// synchronous throw is caught below, and a failed asynchronous load is handled by Catch.
		/// Example: a PrefabId with no metadata logs the NullReferenceException and returns the
		/// cone instead.
		/// </summary>
		public virtual IPromise<IDecorationObject> GenerateDecorationObject(DecorationObjectModel model)
		{
			try
			{
				var metadata = metadataManager.GetMetadata<DecorationObjectMetadata>(model.PrefabId);
				if (metadata == null)
				{
					throw new NullReferenceException($"Metadata for DecorationObject with prefabId: {model.PrefabId} could not be found");
				}
				return GenerateDecorationObject(model, metadata).Catch(ex=> {
					Debug.LogException(ex);
					return GenerateDecorationObject(model, trafficConeMetadata);
					});
			}
			catch (Exception ex)
			{
				Debug.LogException(ex);
				return GenerateDecorationObject(model, trafficConeMetadata);
			}
		}

		/// <summary>
		/// A throw while building the model or starting the load falls back to the traffic cone
		/// metadata.
		/// </summary>
		public virtual IPromise<IDecorationObject> GenerateDecorationObject(DecorationObjectMetadata metadata)
		{
			try
			{
				var model = new DecorationObjectModel(metadata);
				return GenerateDecorationObject(model, metadata);
			}
			catch (Exception ex)
			{
				Debug.LogException(ex);
				var model = new DecorationObjectModel (metadata);
				return GenerateDecorationObject(model, trafficConeMetadata);
			}
		}

		/// <summary>
		/// Synchronous throws become a rejected promise; the result is not registered.
		/// </summary>
		public virtual IPromise<IsoObject> GenerateStaticObject(IMetadata metadata)
		{
			try
			{
				return assetLoader.Load<GameObject>(metadata.AssetBundle, metadata.Prefab)
					.Then<IsoObject>(loadedObject =>
					{
						var isoObject = genericIsoObjectFactory.Create(loadedObject);
						InvalidateCaches();
						return isoObject;
					});
			}
			catch (Exception ex)
			{
				return Utils.PromiseUtil.Reject<IsoObject>(ex);
			}
		}

		/// <summary>
		/// Same fallback scheme as decoration objects, using the stop-sign-lady metadata.
		/// </summary>
		public virtual IPromise<INPCObject> GenerateNPC(NPCObjectModel model)
		{
			try
			{
				var metadata = metadataManager.GetMetadata<NPCMetadata>(model.PrefabId);
				if (metadata == null)
				{
					throw new NullReferenceException($"Metadata for NPC with prefabId: {model.PrefabId} could not be found");
				}
				return GenerateNPC(model, metadata).Catch(ex=> {
					Debug.LogException(ex);
					return GenerateNPC(model, stopSignLadyMetadata);
				});
			}
			catch (Exception ex)
			{
				Debug.LogException(ex);
				return GenerateNPC(model, stopSignLadyMetadata);
			}
		}

		/// <summary>
		/// No fallback here: any failure rejects the promise.
		/// </summary>
		public virtual IPromise<INPCObject> GenerateNPC(NPCMetadata metadata)
		{
			try
			{
				var model = new NPCObjectModel(metadata);
				return GenerateNPC(model, metadata);
			}
			catch (Exception ex)
			{
				return Utils.PromiseUtil.Reject<INPCObject>(ex);
			}
		}

		public virtual IPromise<IPassage> GeneratePassage(UniqueObjectMetadata metadata, PassageType type)
		{
			// Bad arguments reject the promise instead of throwing, so callers see them through
			// Catch.
			if (metadata == null)
			{
				return Utils.PromiseUtil.Reject<IPassage>(new ArgumentNullException("metadata"));
			}
			if (metadata.Uniqueness != Uniqueness.Passage)
			{
				return Utils.PromiseUtil.Reject<IPassage>(new ArgumentException("Metadata must be for a passage", "metadata"));
			}

			return assetLoader.Load<GameObject>(metadata.AssetBundle, metadata.Prefab)
				.Then<IPassage>(loadedObject =>
				{
					IPassage passage = passageFactory.Create(loadedObject, type);
					InvalidateCaches();
					return passage;
				});
		}

		public void AddToObjectList(IWorldObject worldObject)
		{
			// A repeat InstanceId is ignored: the first object stays and no event is raised.
			if (worldObjects.ContainsKey(worldObject.InstanceId))
			{
				return;
			}
			worldObjects[worldObject.InstanceId] = worldObject;
			InvalidateCaches();
		}
		
		public void DeleteFromList(IWorldObject worldObject)
		{
			worldObjects.Remove(worldObject.InstanceId);
			InvalidateCaches();
		}

		public void DeleteFromList(Guid instanceId)
		{
			worldObjects.Remove(instanceId);
			InvalidateCaches();
		}

		public void DeleteAll()
		{
			// Iterates over a copy so entries can be removed inside the loop; objects tagged
			// player, Ground or Walls are kept both in the scene and in the registry.
			foreach (var worldObject in worldObjects.ToList())
			{
				if (worldObject.Value.Transform.CompareTag("player")) continue;
				if (worldObject.Value.Transform.CompareTag("Ground"))continue;
				if (worldObject.Value.Transform.CompareTag("Walls"))continue;
				
				UnityEngine.Object.Destroy(worldObject.Value.Transform.gameObject);
				worldObjects.Remove(worldObject);
			}
			InvalidateCaches();
		}

		/// <summary>
		/// No null check: a null metadata throws inside the try and comes back as a rejected
		/// promise.
		/// </summary>
		public IPromise<IsoObject> GeneratePassageBlocker(UniqueObjectMetadata metadata)
		{
			try
			{
				return assetLoader.Load<GameObject>(metadata.AssetBundle, metadata.Prefab)
					.Then<IsoObject>(loadedObject =>
					{
						var isoObject = passageBlockerFactory.Create(loadedObject);
						InvalidateCaches();
						return isoObject;
					});
			}
			catch (Exception ex)
			{
				return Utils.PromiseUtil.Reject<IsoObject>(ex);
			}
		}

		public void Tick()
		{
			// NPCs is a copy built by ToDictionary, so objects added or removed during a tick
			// don't disturb this loop; they take effect on the next Tick.
			foreach (var npc in this.NPCs.Values)
			{
				npc.Tick();
			}
		}

		private IPromise<IDecorationObject> GenerateDecorationObject(DecorationObjectModel model, DecorationObjectMetadata metadata)
		{
			if (metadata == null)
			{
				return Utils.PromiseUtil.Reject<IDecorationObject>(new ArgumentNullException("metadata"));
			}

			return assetLoader.Load<GameObject>(metadata.AssetBundle, metadata.Prefab)
							  .Then<IDecorationObject>(loadedObject=> {
								  // The caches are cleared and the event raised before the factory
								  // creates the object.
								  InvalidateCaches();
								  return decorationObjectFactory.Create(loadedObject, model);
							  });
		}

		/// <summary>
		/// Built at once by the factory without loading an asset, so the returned promise is
		/// already resolved.
		/// </summary>
		private IPromise<INPCObject> GenerateNPC(NPCObjectModel model, NPCMetadata metadata)
		{
			if (metadata == null)
			{
				return Utils.PromiseUtil.Reject<INPCObject>(new ArgumentNullException("metadata"));
			}

			INPCObject facade = npcFactory.Create(metadata, model);
			InvalidateCaches();
			return Utils.PromiseUtil.Resolve(facade);
		}

		/// <summary>
		/// Only the typed views need dropping, since WorldObjects wraps the dictionary directly.
		/// Handlers run synchronously inside whichever call changed the collections.
		/// </summary>
		private void InvalidateCaches()
		{
			decorationObjectsCache = null;
			npcCache = null;

			if (CollectionsUpdatedEvent != null)
			{
				CollectionsUpdatedEvent(this, new EventArgs());
			}
		}

		/// <summary>
		/// Filters by runtime type, so an object implementing both interfaces appears in both
		/// views.
		/// </summary>
		private ReadOnlyDictionary<Guid, T> GenerateCache<T>() where T : IWorldObject
		{
			return new ReadOnlyDictionary<Guid, T>(
				worldObjects.Where(kvp => kvp.Value is T)
					.ToDictionary(x => x.Key, x => (T)x.Value)
			);
		}
	}
}
