/*
 * Scene component that draws a path with a LineRenderer for one particular grid. Callers use the
 * static VisualizePath, which finds the visualizer whose injected grid is the given one and
 * forwards the path to it. Start prepares the line renderer with PathColour.
 */
using System.Linq;
using AStar_2D;
using UnityEngine;
using Zenject;

namespace Isometric.Pathfinding.Visualization
{
	internal class PathVisualizer : MonoBehaviour
	{
		public Color PathColour = Color.green;
		private LineRenderer pathLine;
		private AStarAbstractGrid grid;

		[Inject]
		public void Construct(AStarGrid aStarGrid)
		{
			grid = aStarGrid;
		}

		public void Start()
		{
			pathLine = GetComponent<LineRenderer>();
			// Reuses an existing LineRenderer on this object and adds one only when none is
			// present.
			if (pathLine == null) pathLine = gameObject.AddComponent<LineRenderer>();
			pathLine.material = new Material(Shader.Find("Sprites/Default"));
			pathLine.startColor = PathColour;
			pathLine.endColor = PathColour;
		}

		private void VisualizePath(Path path)
		{
			throw new System.NotImplementedException("need to make work with subworlds");
		}

		public static void VisualizePath(AStarAbstractGrid grid, Path path)
		{
			if (path == null) return;
			var view = FindViewForGrid(grid);
			if (view == null) return;
			view.VisualizePath(path);
		}

		private static PathVisualizer FindViewForGrid(AStarAbstractGrid grid)
		{
			// Searches every PathVisualizer in the scene on each call and compares grids by
			// reference. Returns null when none matches, which the caller treats as nothing to
			// draw.
			return Object.FindObjectsOfType<PathVisualizer>().FirstOrDefault(view => view.grid == grid);
		}
	}
}
