/*
 * A pathfinding node for the AStar_2D grid that stores a fixed world position and a walkable flag,
 * which starts true and can be changed later.
 */
using AStar_2D;
using UnityEngine;

namespace Isometric.Pathfinding
{
    public class IsoPathNode : IPathNode
    {
        bool walkable = true;
        float weight;

        public bool IsWalkable
        {
            get { return walkable; }
            set { walkable = value; }
        }

        public float Weighting
        {
            get { return weight; }
        }

        public Vector3 WorldPosition => worldPosition;

        readonly Vector3 worldPosition;

        public IsoPathNode(Vector2 worldPosition)
        {
            // The Vector2 argument is widened to Vector3, so z is always 0.
            this.worldPosition = worldPosition;
        }
    }
}
