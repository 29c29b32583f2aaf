/*
 * Builds and maintains a grid of walkable tiles for A* pathfinding over the isometric ground. It
 * also checks whether placing an object still leaves a route between two blocker positions taken
 * from the island configuration. CreateGrid sizes the node array from the ground's properties,
 * marks tiles under non-walkable decorations as blocked and passes the array to the grid. The
 * placement checks change walkability on that same shared array, search for a path, and keep or
 * undo the change depending on the result. CreateGrid has to run before any walkability change,
 * because every change writes into the tiles array.
 */
using System;
using AStar_2D;
using AStar_2D.Pathfinding;
using Isometric.IsoGround;
using SceneObjectManagement;
using UnityEngine;
using WorldObject;
using WorldObject.DecorationObject;
using Zenject;
using Index = AStar_2D.Index;

namespace Isometric.Pathfinding
{
	public class PathfindingManager : IInitializable
	{
		private readonly IsoWorldManager isoWorldManager;
		private readonly ISceneObjectManager sceneObjectManager;

		/// <summary>
		/// These are the path endpoints for both placement checks. The casts truncate the
		/// configured positions to integer grid indices.
		/// </summary>
		private readonly Index blockerNEPos;
		private readonly Index blockerSWPos;

		private IsoPathNode[,] tiles;

		public PathfindingManager(AStarGrid aStarGrid, ISceneObjectManager objectManager, IsoWorldManager isoWorldManager,
			Worlds.Data.IslandConfigurationHelper islandConfigurationHelper)
		{
			sceneObjectManager = objectManager;
			Grid = aStarGrid;
			Grid.diagonalMovement = DiagonalMode.DiagonalNoCutting;
			this.isoWorldManager = isoWorldManager;

			var islandConfiguration = islandConfigurationHelper.GetIslandConfiguration();

			blockerSWPos = new Index((int) islandConfiguration.BlockerPositionSW.x, (int) islandConfiguration.BlockerPositionSW.y);
			blockerNEPos = new Index((int) islandConfiguration.BlockerPositionNE.x, (int) islandConfiguration.BlockerPositionNE.y);
		}

		public bool IsPathfindingEnabled { get; set; }
		public AStarGrid Grid { get; }

		public void Initialize()
		{
			IsPathfindingEnabled = true;
		}

		public void CreateGrid()
		{
			var properties = isoWorldManager.IsoGroundWorld.GetComponent<IsoGroundProperties>();
			tiles = new IsoPathNode[properties.MaxIsometricWidth, properties.MaxIsometricHeight];

			for (var x = 0; x < tiles.GetLength(0); x++)
			{
				for (var y = 0; y < tiles.GetLength(1); y++)
				{
					if (tiles[x, y] == null)
						tiles[x, y] = new IsoPathNode(new Vector3(x, y));
				}
			}

			// Blocked tiles are marked before constructGrid, so the grid is built with decorations
			// already unwalkable.
			MakeBlockedTilesUnwalkable();

			Grid.constructGrid(tiles);
		}

		private void MakeBlockedTilesUnwalkable()
		{
			foreach (var decorationObject in sceneObjectManager.DecorationObjects.Values)
			{
				if (decorationObject.IsWalkable == false)
				{
					ChangeAreaWalkabalitity(decorationObject.Position, decorationObject.Size, false);
				}
			}
		}

		public void ChangeAreaWalkabalitity(Vector2 origin, Vector2 size, bool isWalkable)
		{
			// The loops compare against the float size, so a size of 1.5 covers two cells (i = 0
			// and 1).
			for (var i = 0; i < size.x; i++)
			{
				for (var j = 0; j < size.y; j++)
				{
					//Have to round, as when the tile size is 0.5, the original, e.g. 22.45 - 1.0, now = 21 but should = 20.5
					var x = Convert.ToInt32(Mathf.Round(origin.x)) + i;
					// For example, origin (3.4, 7.6) with size (2, 1) rounds to (3, 8) and marks
					// cells (3, 8) and (4, 8).
					var y = Convert.ToInt32(Mathf.Round(origin.y)) + j;

					// A cell outside the array raises IndexOutOfRangeException, which is caught,
					// so the part of an area beyond the grid is skipped.
					try
					{
						tiles[x, y].IsWalkable = isWalkable;
					}
					catch (IndexOutOfRangeException)
					{
					}
				}
			}
		}

		public bool ValidateObjectPlacement(IWorldObject worldObject)
		{
			var originPos = new Vector2(worldObject.OriginBlockedArea.x, worldObject.OriginBlockedArea.y);
			var originSize = new Vector2(worldObject.OriginBlockedArea.z, worldObject.OriginBlockedArea.w);
			// An all-zero blocked area returns true before any tile is touched.
			if (worldObject.OriginBlockedArea.Equals(new Vector4(0.0f, 0.0f, 0.0f, 0.0f)))
				return true;
			// The old area is freed and the new one blocked before searching, so the search sees
			// the layout as it would be after the move.
			ChangeAreaWalkabalitity(originPos, originSize, true);
			ChangeAreaWalkabalitity(worldObject.Position, worldObject.Size, false);

			//Make sure you can place an object in a way that it doesn't block the path
			if (((Grid as AStarGrid).findPathImmediate(blockerSWPos, blockerNEPos)) != null)
			{
				return true; //Path exists if you place the selected object -> so you can place this decoration
			}

			// When no path exists, both changes are undone in reverse order.
			ChangeAreaWalkabalitity(worldObject.Position, worldObject.Size, true);
			ChangeAreaWalkabalitity(originPos, originSize, false);

			return false;
		}

		public bool ValidateAreaPlacement(Vector2 position, Vector2 size)
		{
			// If a path is found, this area stays unwalkable. Only a failed check reverts it.
			ChangeAreaWalkabalitity(position, size, false);

			//Make sure you can place an object in a way that it doesn't block the path
			if (((Grid as AStarGrid).findPathImmediate(blockerSWPos, blockerNEPos)) != null)
			{
				return true; //Path exists if you place the selected object -> so you can place this decoration
			}

			ChangeAreaWalkabalitity(position, size, true);

			return false;
		}

		[Serializable]
		public class Settings
		{
			public bool AllowDiagonals;
			public int GridHeight;
			public int GridWidth;
		}
	}
}
