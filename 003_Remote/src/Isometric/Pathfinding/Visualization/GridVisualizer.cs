/*
 * Scene component that holds a grid colour and a helper for drawing line segments as child
 * objects, with an injection hook that receives the pathfinding installer's settings.
 */
using System;
using Installers;
using UnityEngine;
using Zenject;

namespace Isometric.Pathfinding.Visualization
{
	public class GridVisualizer : MonoBehaviour
	{
		public Color GridColour = new Color(191, 191, 191, 81);

		[Inject]
		public void Construct(PathfindingInstaller.Settings installerSettings)
		{
		}

		public void Start()
		{
			throw new NotImplementedException("need to make work with subworlds");
		}

		/// <summary>
		/// Each call adds a child GameObject with its own LineRenderer and material, drawn from
		/// start to end shifted 10 units along z. The lines persist until those children are
		/// destroyed.
		/// </summary>
		private void DrawLine(Vector3 start, Vector3 end, Color color, float width = 0.05f)
		{
			var line = new GameObject {transform = {parent = transform}};
			line.AddComponent<LineRenderer>();
			var lineRenderer = line.GetComponent<LineRenderer>();
			lineRenderer.material = new Material(Shader.Find("Sprites/Default"));
			lineRenderer.startColor = color;
			lineRenderer.endColor = color;
			lineRenderer.startWidth = width;
			lineRenderer.endWidth = width;

			lineRenderer.SetPosition(0, start + new Vector3(0, 0, 10f));
			lineRenderer.SetPosition(1, end + new Vector3(0, 0, 10f));
		}
	}
}
