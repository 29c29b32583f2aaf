// A* Pathfinding 2D stand-in (replaces the AStar_2D asset): a found route, walked node by node.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace AStar_2D
{
    public class PathRouteNode : IPathNode
    {
        private readonly IPathNode node;

        public PathRouteNode(IPathNode node, Index index)
        {
            this.node = node is PathRouteNode route ? route.node : node;
            Index = index;
        }

        public Index Index { get; }

        public bool IsWalkable => node.IsWalkable;

        public float Weighting => node.Weighting;

        public Vector3 WorldPosition => node.WorldPosition;
    }

    public class Path : IEnumerable<PathRouteNode>
    {
        private readonly List<PathRouteNode> nodes = new List<PathRouteNode>();
        private int next;

        public int NodeCount => nodes.Count;

        public PathRouteNode LastNode => nodes.LastOrDefault();

        public bool IsReachable => nodes.Skip(next).All(n => n.IsWalkable);

        public void push(IPathNode node, Index index)
        {
            nodes.Add(new PathRouteNode(node, index));
        }

        public PathRouteNode getNextNode()
        {
            return next < nodes.Count ? nodes[next++] : null;
        }

        public IEnumerator<PathRouteNode> GetEnumerator() => nodes.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
