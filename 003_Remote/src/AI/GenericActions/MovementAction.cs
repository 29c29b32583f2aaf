using System;
using Isometric.Pathfinding;
using Isometric.Pathfinding.Agents;
using JetBrains.Annotations;
using TenPN.DecisionFlex;
using TurnManagement;
using UnityEngine;
using WorldObject.NPCObject;
using Zenject;

namespace AI.GenericActions
{
	/// <summary>
	/// Base for actions that walk the NPC along a path and report the action points spent through
	/// ActionPerformedEventHandler.
	/// </summary>
	public abstract class MovementAction : TenPN.DecisionFlex.Action, ITurnBasedAction
	{
		public int TilesMovedPerActionPoint = 1;
		private int availableActionPoints;
		private IsoAgent npcIsoAgent;
		protected NPCObjectModel NPCModel;
		
		// We need to know if the movement was completed at some point
		public event EventHandler<ActionPerformedArgs> ActionPerformedEventHandler;

		/// <summary>
		/// Zenject calls this; NPCModel and the agent stay null until it runs.
		/// </summary>
		[Inject, UsedImplicitly]
		public void Construct(NPCObjectModel npcModel, IsoAgent npcIsoAgent)
		{
			NPCModel = npcModel;
			this.npcIsoAgent = npcIsoAgent;
		}

		#region Movement
		
		/// <summary>
		/// The route comes back later through OnPathFound, which reads availableActionPoints, so it
		/// must be stored before the request.
		/// </summary>
		protected void PerformMove(Vector2 target, int availableAPs)
		{
			availableActionPoints = availableAPs;
			npcIsoAgent.FindRoute(target, OnPathFound);
		}
		
		private void OnPathFound(AStar_2D.Path foundPath, AStar_2D.PathRequestStatus status)
		{
			if (status == AStar_2D.PathRequestStatus.AStar_Success)
			{
				var clampedPath = foundPath;
				var pathWasClamped = true;
				// Node count minus one is the number of steps between nodes.
				var lastNodesIndex = foundPath.NodeCount - 1;
				var maximumTilesMovedHere = availableActionPoints * TilesMovedPerActionPoint;
				
				// If the path we found exceeds the AP's we have, clamp it.
				if (lastNodesIndex > maximumTilesMovedHere)
				{
					clampedPath = PathfindingUtils.ClampPath(foundPath, maximumTilesMovedHere);
					pathWasClamped = false;
				}

				// Make the route.
				npcIsoAgent.SetRoute(clampedPath);

				// Inform the action manager we used some APs.
				var actionPoints = (int)Math.Ceiling((decimal)Math.Min(lastNodesIndex, maximumTilesMovedHere) / TilesMovedPerActionPoint);

				// Partial action points round up through the decimal division: 7 steps at 2 tiles
				// per point costs 4, with enough points to allow at least 7 tiles.
				ActionPerformedEventHandler?.Invoke(this, new ActionPerformedArgs(actionPoints, pathWasClamped));
			}
			else
			{
				// When failure is found, just proceed without moving
				// so we can find other actions to perform
				ActionPerformedEventHandler?.Invoke(this, new ActionPerformedArgs(0, false));
			}
		}

		#endregion
	}
}
