/*
 * Moves world and subworld data between the shared IWorldModel and the server. Each request sets
 * properties on an injected operation object and calls Send, and responses are copied back into
 * the model with FromEntity. Subworld reordering runs one request at a time: while one is in
 * flight, later calls only record the newest list, and all callers share one outer promise. New
 * subworlds wait for a pending reorder. Requests run behind the UI shield, and a failed reorder
 * raises NeedReinitializingEvent.
 */
using System;
using System.Collections.Generic;
using RSG;
using Database.Rules;
using Remote.WebServices.Operations;
using Remote.WebServices.Responses.DataModels;
using UI.BlockUI;
using UnityEngine;
using Utils;
using Worlds.Interfaces;
using Worlds.Models;
using System.Linq;

namespace Worlds
{
	public class WorldRemoteBridge : IWorldRemoteBridge
	{
		private readonly IGetWorldOperation getWorldOperation;
		private readonly IOrderDeleteSubworldsOperation orderDeleteSubworldsOperation;
		private readonly IPutSubWorldOperation putSubWorldOperation;
		private readonly IPutWorldOperation putWorldOperation;
		private readonly UIShieldManager uiShield;
		private readonly IUpdateWorldOperation updateWorldOperation;
		private readonly IWorldModel worldModel;
		/// <summary>
		/// Newest list requested while a reorder is in flight, sent once that request finishes;
		/// earlier queued lists are overwritten.
		/// </summary>
		private List<SubWorldModel> pendingReorderModels;
		/// <summary>
		/// The reorder request currently in flight; AddSubWorld checks whether it is pending.
		/// </summary>
		private Promise<List<SubWorldEntity>> reorderModelsPromise;
		/// <summary>
		/// Outer promise returned to every caller of OrderAndDeleteSubworlds until the queued chain
		/// settles.
		/// </summary>
		private Promise globalReorderModelsPromise;


		public WorldRemoteBridge(
			IWorldModel worldModel,
			UIShieldManager uiShield,
			IGetWorldOperation getWorldOperation,
			IUpdateWorldOperation updateWorldOperation,
			IPutWorldOperation putWorldOperation,
			IPutSubWorldOperation putSubWorldOperation,
			IOrderDeleteSubworldsOperation orderDeleteSubworldsOperation
		)
		{
			this.worldModel = worldModel;
			this.getWorldOperation = getWorldOperation;
			this.updateWorldOperation = updateWorldOperation;
			this.putWorldOperation = putWorldOperation;
			this.putSubWorldOperation = putSubWorldOperation;
			this.orderDeleteSubworldsOperation = orderDeleteSubworldsOperation;
			this.uiShield = uiShield;
		}

		public event EventHandler NeedReinitializingEvent;

		public IPromise SaveWorld()
		{
			var worldEntity = worldModel.ToEntity();
			// ID 0 means the world has no server record yet, so it is created; the returned entity
			// then gives the model its new ID.
			var currentWorld = worldEntity.ID == 0 ? PutWorld(worldEntity) : UpdateWorld(worldEntity);

			return currentWorld.Then(returnEntity =>
			{
				worldModel.FromEntity(returnEntity);
			});
		}

		public IPromise Load(int id)
		{
			IPromise activeSubworldPromise;
			// Unsaved build-point changes on the active subworld are saved before the world is
			// fetched again.
			if (worldModel.ActiveSubworld != null &&
			    worldModel.ActiveSubworld.BpValue != worldModel.ActiveSubworld.BpValueAtLaunch)
			{
				activeSubworldPromise = worldModel.ActiveSubworld.Save();
			}
			else
			{
				activeSubworldPromise = PromiseUtil.Resolve();
			}

			uiShield.BlockUi();
			// Captured before the fetch: a non-empty local name replaces the server's name, while
			// an empty one keeps the server's.
			var worldName = worldModel.Name;
			// Finally unblocks the shield on both success and failure.
			return activeSubworldPromise.Then(() => GetWorld(id, true)).Then(worldEntity =>
			   {
				   worldModel.FromEntity(worldEntity);
				   if (!string.IsNullOrEmpty(worldName))
				   {
					   worldModel.Name = worldName;
				   }
			   }
			).Finally(() => uiShield.UnblockUi());
		}

		public IPromise<SubWorldModel> AddSubWorld(ChapterRules chapterRules, bool isInitial = false, IList<SubWorldModel> connectedSubWorlds = null)
		{
			if (worldModel.ID <= 0)
			{
				// A world without a server ID cannot hold subworlds.
				return PromiseUtil.Reject<SubWorldModel>("World not loaded");
			}
			if (connectedSubWorlds == null)
			{
				connectedSubWorlds = new List<SubWorldModel>();
			}
			var subWorld = new SubWorldEntity
			{
				World = worldModel.ID,
				Name = chapterRules.DefaultName,
				IsInitial = isInitial,
				ConnectedSubWorlds = connectedSubWorlds.Select(x => x.ID).ToList(),
				EnvironmentId = chapterRules.EnvironmentId
			};
			// A new subworld waits for the reorder in flight, so it is pushed only after that
			// request settles.
			if (reorderModelsPromise != null && reorderModelsPromise.CurState ==  PromiseState.Pending)
			{
				return reorderModelsPromise.Then(x => PushNewSubworld(subWorld));
			}

			return PushNewSubworld(subWorld);
		}

		public Promise OrderAndDeleteSubworlds(List<SubWorldModel> subWorldModels)
		{
			uiShield.BlockUi();
			// The outer promise is reused while it is pending, so callers arriving during a chain
			// all get the same one; a settled one is replaced.
			if (globalReorderModelsPromise == null || globalReorderModelsPromise.CurState != PromiseState.Pending)
			{
				globalReorderModelsPromise = new Promise();
			}
			// Example: call A is sent; call B during A is only stored; call C during A replaces B.
			// When A resolves, its handler calls this method again with C. C is sent because A is
			// no longer pending, and the outer promise resolves after C.
			if (reorderModelsPromise != null && reorderModelsPromise.CurState == PromiseState.Pending)
			{
				pendingReorderModels = subWorldModels;
				return globalReorderModelsPromise;
			}
			else
			{
				pendingReorderModels = null;
			}

			// The model takes the new list only when its request is actually sent, not while it is
			// queued.
			worldModel.SubWorlds = subWorldModels;
			var subWorldOrderModels = worldModel.SubWorlds.Select(subWorldModel => new SubWorldOrderEntity
			{
				id = subWorldModel.ID,
				isInitial = subWorldModel.IsInitial,
				connectedSubWorlds = subWorldModel.ConnectedSubWorlds.Select(x => x.ID).ToList(),
			}).ToList();

			reorderModelsPromise = OrderDeleteSubWorlds(subWorldOrderModels) as Promise<List<SubWorldEntity>>;
			reorderModelsPromise?.Then(subWorldEntities =>
			{
				if (pendingReorderModels != null)
				{
					OrderAndDeleteSubworlds(pendingReorderModels);
				}
				else
				{
					uiShield.UnblockUi();
					globalReorderModelsPromise.Resolve();
				}
			}).Catch(exception =>
			{
				// A failure raises NeedReinitializingEvent, unblocks the shield and rejects the
				// outer promise for every waiting caller.
				Debug.LogException(exception);
				NeedReinitializingEvent?.Invoke(this, EventArgs.Empty);

				uiShield.UnblockUi();
				globalReorderModelsPromise.Reject(new Exception("OrderAndDeleteSubworld, reorderModelsPromise, failed"));
			});

			return globalReorderModelsPromise;
		}


		private IPromise<SubWorldModel> PushNewSubworld(SubWorldEntity subWorld)
		{
			// The new ID is kept across the chain so the matching model can be found after the
			// world reload.
			var newSubworldID = 0;
			uiShield.BlockUi();
			return PutSubWorld(subWorld).Then(newSubWorld =>
			{
				newSubworldID = newSubWorld.ID;
				// Reloading the whole world rebuilds SubWorlds from the server, and the new model
				// is taken from there; if it is missing, First throws and the returned promise is
				// rejected.
				return Load(worldModel.ID);
			}).Then(() =>
				PromiseUtil.Resolve(worldModel.SubWorlds.First(x => x.ID == newSubworldID))
			).Finally(() => uiShield.UnblockUi());
		}

		private IPromise<WorldEntity> GetWorld(int worldId, bool populateSubWorlds)
		{
			// Operations take their parameters as properties set on the shared instance right
			// before Send.
			getWorldOperation.WorldId = worldId;
			getWorldOperation.PopulateSubWorlds = populateSubWorlds;
			return getWorldOperation.Send();
		}

		private IPromise<WorldEntity> PutWorld(WorldEntity world)
		{
			putWorldOperation.WorldEntity = world;
			return putWorldOperation.Send();
		}

		private IPromise<WorldEntity> UpdateWorld(WorldEntity world)
		{
			updateWorldOperation.WorldId = world.ID;
			updateWorldOperation.WorldEntity = world;
			return updateWorldOperation.Send();
		}

		private IPromise<List<SubWorldEntity>> OrderDeleteSubWorlds(List<SubWorldOrderEntity> subWorldOrderEntities)
		{
			orderDeleteSubworldsOperation.SubWorldOrderEntities = subWorldOrderEntities;
			return orderDeleteSubworldsOperation.Send();
		}

		private IPromise<SubWorldEntity> PutSubWorld(SubWorldEntity subWorld)
		{
			putSubWorldOperation.SubWorldEntity = subWorld;
			return putSubWorldOperation.Send();
		}
	}
}
