/*
 * Moves a character along A* paths on a grid, one step per Zenject tick. A destination becomes a
 * grid index and is passed to the grid's path search. The OnPathFound callback stores the path and
 * switches to Running. Tick then walks from node to node at MoveSpeed, updating the model's
 * position and facing, and stops at the last node. State changes are mirrored to the character
 * action controller as Move(true) or Move(false), and IsMovingChangedEvent reports changes in
 * actual motion.
 */
using System;
using AStar_2D;
using Character.Controller;
using Zenject;
using Index = AStar_2D.Index;
using PathRequestStatus = AStar_2D.PathRequestStatus;
using Isometric.IsoOrientation;
using UnityEngine;
using WorldObject.Base;
using Math = System.Math;
using Object = UnityEngine.Object;
using Time = UnityEngine.Time;
using Vector2 = UnityEngine.Vector2;

namespace Isometric.Pathfinding.Agents
{
	public class IsoAgent : ITickable
	{
		/// <summary>
		/// Used both as the arrival distance and as the squared-length threshold below which a step
		/// doesn't change facing.
		/// </summary>
		private const float DISTANCE_TOLERANCE = 0.00002f;
		private readonly CharacterActionController characterActionController;
		private readonly GameObject gameObject;
		private readonly WorldObjectModel model;
		private bool isMoving;
		private Path path;
		/// <summary>
		/// Calculating while a search is pending, Running while following a path, and Stopped
		/// otherwise. Set it through ChangeState so the controller is updated too.
		/// </summary>
		public AgentState State;
		/// <summary>
		/// The node currently being walked to. While Running, any replanning also starts from this
		/// node.
		/// </summary>
		private PathRouteNode target;
		/// <summary>
		/// When true, an unreachable path is replanned from the node just reached. When false, the
		/// agent stops in front of a node that became unwalkable.
		/// </summary>
		public bool DynamicRoutes = true;
		/// <summary>
		/// The position at the end of the previous tick. Each step starts from here rather than
		/// from the model's position.
		/// </summary>
		private Vector2 lastPosition = Vector2.zero;
		public float MoveSpeed = 2;

		public IsoAgent(WorldObjectModel model, CharacterActionController characterActionController, GameObject gameObject, AStarGrid aStarGrid)
		{
			this.model = model;
			this.characterActionController = characterActionController;
			this.gameObject = gameObject;
			SearchGrid = aStarGrid;
		}

		/// <summary>
		/// The getter and setter map one-to-one between agent direction and iso orientation for the
		/// four named values. Unknown values read as SouthEast and are written as NorthWest.
		/// </summary>
		public AgentDirection Direction
		{
			get
			{
				switch (model.Orientation)
				{
					case IsoOrientationType.SouthEast:
						return AgentDirection.SouthEast;

					case IsoOrientationType.SouthWest:
						return AgentDirection.SouthWest;

					case IsoOrientationType.NorthEast:
						return AgentDirection.NorthEast;

					case IsoOrientationType.NorthWest:
						return AgentDirection.NorthWest;
					default:
						return AgentDirection.SouthEast;
				}
			}
			set
			{
				switch (value)
				{
					case AgentDirection.SouthEast:
						model.Orientation = IsoOrientationType.SouthEast;
						break;
					case AgentDirection.SouthWest:
						model.Orientation = IsoOrientationType.SouthWest;
						break;
					case AgentDirection.NorthEast:
						model.Orientation = IsoOrientationType.NorthEast;
						break;
					case AgentDirection.NorthWest:
						model.Orientation = IsoOrientationType.NorthWest;
						break;
					default:
						model.Orientation = IsoOrientationType.NorthWest;
						break;
				}
			}
		}

		protected Vector2 Position
		{
			get { return model.Position; }
			set { model.Position = new Vector3(value.x, value.y); }
		}

		protected IPathNode CurrentNode
		{
			get { return SearchGrid[CurrentIndex.X, CurrentIndex.Y]; }
		}

		public AStarAbstractGrid SearchGrid { get; }

		public bool IsMoving
		{
			get { return isMoving; }
			set
			{
				// Only a real change raises IsMovingChangedEvent.
				if (isMoving == value)
				{
					return;
				}

				isMoving = value;
				IsMovingChangedEvent?.Invoke(this, isMoving);
			}
		}

		public bool IsPathfindingAvailable {
			get { return SearchGrid != null; }
		}

		public Index CurrentIndex { get; set; }

		public void Tick()
		{
			// Cleared on every tick and set again only by MoveTowards, when the position actually
			// changes.
			IsMoving = false;

			if (State != AgentState.Running)
			{
				// Keeps lastPosition in sync while idle, so the first step after starting begins
				// from the current position.
				lastPosition = Position;
				return;
			}

			if (path == null)
			{
				ChangeState(AgentState.Stopped);
				return;
			}

			// A tick that reaches a node only advances the route. The following tick does the
			// movement toward the new target.
			if (HasArrived())
			{					
				CurrentIndex = target.Index;
				if (HasArrivedAtLast())
				{
					path = null;
					target = null;
					OnDestinationReached();
					ChangeState(AgentState.Stopped);
					return;
				}

				// State is still Running here, so SetDestination replans from target's index (the
				// node just reached) to the same last node.
				if (path.IsReachable == false && DynamicRoutes)
				{
					SetDestination(path.LastNode.Index);
					return;
				}
				target = path.getNextNode();

				// Without dynamic routes, the agent halts before stepping onto a node that has
				// become unwalkable.
				if (!DynamicRoutes && (target.IsWalkable == false))
				{
					ChangeState(AgentState.Stopped);
					return;
				}
			}
			else
			{
				MoveTowards();
			}
		}

		public event EventHandler<bool> IsMovingChangedEvent;

		public void OnDestinationReached()
		{
		}

		public void OnDestinationUnreachable()
		{
			characterActionController.PathCantBeFound();
		}

		/// <summary>
		/// Snaps the agent to the grid node nearest its current position once the grid reports
		/// ready. Does nothing before that.
		/// </summary>
		public void InitializePosition()
		{
			if (SearchGrid != null && SearchGrid.IsReady)
			{
				PlaceAt(SearchGrid.findNearestIndex(Position));
			}
		}

		public void PlaceAt(Index index)
		{
			if (index == null)
			{
				return;
			}

			if (!IsPathfindingAvailable)
			{
				return;
			}

			// CurrentIndex is updated even when no node exists at the index. In that case the
			// position is left unchanged.
			var node = SearchGrid[index.X, index.Y];
			CurrentIndex = index;
			if (node == null)
			{
				return;
			}

			Position = node.WorldPosition;
		}

		public void SetDestination(Index newTarget)
		{
			// Only one search may be pending at a time. Calling again before OnPathFound runs
			// throws.
			if (State == AgentState.Calculating)
				throw new Exception("Still calculating path");

			if (!IsPathfindingAvailable) return;

			if (CurrentIndex == null)
				CurrentIndex = SearchGrid.findNearestIndex(Position);

			// While Running, the new route starts at the node being walked to, so the agent
			// finishes its current step instead of snapping back.
			SearchGrid.findPath((State == AgentState.Running) ? target.Index : CurrentIndex, newTarget,
				OnPathFound);

			ChangeState(AgentState.Calculating);
		}

		public void SetDestination(Vector2 worldPosition)
		{
			if (!IsPathfindingAvailable)
			{
				return;
			}

			var index = SearchGrid.findNearestIndex(worldPosition);
			SetDestination(index);
		}

		/// <summary>
		/// Searches using the caller's callback and leaves State, path and target untouched. The
		/// result can later be passed to SetRoute.
		/// </summary>
		public void FindRoute(Vector2 destination, PathRequestDelegate callback)
		{
			if (!IsPathfindingAvailable) return;

			var index = SearchGrid.findNearestIndex(destination);

			if (CurrentIndex == null)
				CurrentIndex = SearchGrid.findNearestIndex(Position);

			SearchGrid.findPath((State == AgentState.Running) ? target.Index : CurrentIndex, index, callback);
		}

		/// <summary>
		/// Ignored unless Stopped, so a route can't replace one already in progress or a pending
		/// search.
		/// </summary>
		public void SetRoute(Path newPath)
		{
			if (State == AgentState.Stopped)
			{
				path = newPath;
				target = path.getNextNode();
				ChangeState(AgentState.Running);
			}
		}

		public void ChangeState(AgentState state)
		{
			State = state;

			// Without a controller, only State changes.
			if (characterActionController == null)
				return;

			switch (State)
			{
				case AgentState.Calculating:
					characterActionController.Move(false);
					break;
				case AgentState.Stopped:
					characterActionController.Move(false);
					break;
				case AgentState.Running:
					characterActionController.Move(true);
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// Found starts walking toward the first node. NotPossible also tells the controller
		/// through PathCantBeFound. Any other status just stops the agent.
		/// </summary>
		private void OnPathFound(Path foundPath, PathRequestStatus status)
		{
			if (status == PathRequestStatus.Found)
			{
				path = foundPath;
				target = path.getNextNode();
				ChangeState(AgentState.Running);
			}
			else if (status == PathRequestStatus.NotPossible)
			{
				OnDestinationUnreachable();
				ChangeState(AgentState.Stopped);
			}
			else
				ChangeState(AgentState.Stopped);
		}

		private void MoveTowards()
		{
			Vector2 finalPos;
			// The step length is MoveSpeed times frame time, e.g. 2 * 0.02 = 0.04. A target closer
			// than that is reached exactly, so the next HasArrived check passes.
			if (Vector2.Distance(lastPosition, target.WorldPosition) < (MoveSpeed * Time.deltaTime))
				finalPos = target.WorldPosition;
			else
				finalPos = Vector2.MoveTowards(lastPosition, target.WorldPosition, MoveSpeed * Time.deltaTime);

			var dir = finalPos - lastPosition;
			if (Math.Abs(dir.sqrMagnitude) > DISTANCE_TOLERANCE)
			{
				// A dir.y at or below 0.002 counts as southward. East or West is then OR-ed in
				// from the sign of x. The Direction setter turns any result other than the four
				// named values into NorthWest.
				var agentDirection = dir.y <= 0.002F ? AgentDirection.SouthEast : AgentDirection.NorthWest;

				if (dir.x > 0)
					agentDirection |= AgentDirection.East;
				else if (dir.x < 0) agentDirection |= AgentDirection.West;

				Direction = agentDirection;
			}

			IsMoving = finalPos != Position;

			Position = finalPos;
			lastPosition = Position;
		}

		private bool HasArrived()
		{
			// model.Position is a Vector3 reduced to x and y here, so z plays no part in arrival.
			return Vector2.Distance(model.Position, target.WorldPosition) <= DISTANCE_TOLERANCE;
		}

		private bool HasArrivedAtLast()
		{
			return Vector2.Distance(model.Position, path.LastNode.WorldPosition) <= DISTANCE_TOLERANCE;
		}
	}
}
