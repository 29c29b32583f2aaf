// A* Pathfinding 2D stand-in (replaces the AStar_2D asset): a grid of nodes searched with a real A*; requests are answered on the next frame.
using System.Collections.Generic;
using AStar_2D.Pathfinding;
using UnityEngine;

namespace AStar_2D
{
    public abstract class AStarAbstractGrid : MonoBehaviour
    {
        public abstract IPathNode this[int x, int y] { get; }

        public abstract bool IsReady { get; }

        public abstract Index findNearestIndex(Vector2 position);

        public abstract void findPath(Index start, Index end, PathRequestDelegate callback);
    }

    public class AStarGrid : AStarAbstractGrid
    {
        private const float Diagonal = 1.41421356f;

        public DiagonalMode diagonalMovement = DiagonalMode.Diagonal;

        private readonly Queue<(Index start, Index end, PathRequestDelegate callback)> requests = new Queue<(Index, Index, PathRequestDelegate)>();
        private IPathNode[,] nodes;

        public override IPathNode this[int x, int y] =>
            nodes != null && x >= 0 && y >= 0 && x < nodes.GetLength(0) && y < nodes.GetLength(1) ? nodes[x, y] : null;

        public override bool IsReady => nodes != null;

        public void constructGrid(IPathNode[,] grid)
        {
            nodes = grid;
        }

        public override Index findNearestIndex(Vector2 position)
        {
            Index best = null;
            var bestDistance = float.MaxValue;
            for (var x = 0; nodes != null && x < nodes.GetLength(0); x++)
            {
                for (var y = 0; y < nodes.GetLength(1); y++)
                {
                    if (nodes[x, y] == null)
                    {
                        continue;
                    }
                    var distance = (position - (Vector2)nodes[x, y].WorldPosition).sqrMagnitude;
                    if (distance < bestDistance)
                    {
                        bestDistance = distance;
                        best = new Index(x, y);
                    }
                }
            }
            return best;
        }

        public override void findPath(Index start, Index end, PathRequestDelegate callback)
        {
            requests.Enqueue((start, end, callback));
        }

        public Path findPathImmediate(Index start, Index end)
        {
            return Search(start, end, out _);
        }

        private void Update()
        {
            for (var count = requests.Count; count > 0; count--)
            {
                var request = requests.Dequeue();
                var path = Search(request.start, request.end, out var status);
                request.callback?.Invoke(path, status);
            }
        }

        private bool Walkable(int x, int y) => this[x, y]?.IsWalkable == true;

        private float Estimate((int x, int y) a, (int x, int y) b)
        {
            int dx = System.Math.Abs(a.x - b.x), dy = System.Math.Abs(a.y - b.y);
            return diagonalMovement == DiagonalMode.NoDiagonal
                ? dx + dy
                : System.Math.Max(dx, dy) + (Diagonal - 1f) * System.Math.Min(dx, dy);
        }

        private Path Search(Index start, Index end, out PathRequestStatus status)
        {
            status = PathRequestStatus.InvalidIndex;
            if (!IsReady)
            {
                status = PathRequestStatus.GridNotReady;
                return null;
            }
            if (start == null || end == null || this[start.X, start.Y] == null || this[end.X, end.Y] == null)
            {
                return null;
            }
            status = PathRequestStatus.NotPossible;
            if (!Walkable(end.X, end.Y))
            {
                return null;
            }
            var goal = (end.X, end.Y);
            var cost = new Dictionary<(int, int), float> { [(start.X, start.Y)] = 0f };
            var from = new Dictionary<(int, int), (int, int)>();
            var closed = new HashSet<(int, int)>();
            var open = new PriorityQueue<(int x, int y), float>();
            open.Enqueue((start.X, start.Y), Estimate((start.X, start.Y), goal));
            while (open.TryDequeue(out var current, out _))
            {
                if (current == goal)
                {
                    status = PathRequestStatus.Found;
                    return Build(from, current);
                }
                if (!closed.Add(current))
                {
                    continue;
                }
                for (var dx = -1; dx <= 1; dx++)
                {
                    for (var dy = -1; dy <= 1; dy++)
                    {
                        var diagonal = dx != 0 && dy != 0;
                        var next = (x: current.x + dx, y: current.y + dy);
                        if ((dx == 0 && dy == 0) || closed.Contains(next) || !Walkable(next.x, next.y)
                            || (diagonal && diagonalMovement == DiagonalMode.NoDiagonal)
                            || (diagonal && diagonalMovement == DiagonalMode.DiagonalNoCutting
                                && (!Walkable(current.x + dx, current.y) || !Walkable(current.x, current.y + dy))))
                        {
                            continue;
                        }
                        var newCost = cost[current] + (diagonal ? Diagonal : 1f) + this[next.x, next.y].Weighting;
                        if (!cost.TryGetValue(next, out var oldCost) || newCost < oldCost)
                        {
                            cost[next] = newCost;
                            from[next] = current;
                            open.Enqueue(next, newCost + Estimate(next, goal));
                        }
                    }
                }
            }
            return null;
        }

        private Path Build(Dictionary<(int, int), (int, int)> from, (int x, int y) last)
        {
            var route = new List<(int x, int y)> { last };
            while (from.TryGetValue(route[route.Count - 1], out var previous))
            {
                route.Add(previous);
            }
            route.Reverse();
            var path = new Path();
            foreach (var step in route)
            {
                path.push(this[step.x, step.y], new Index(step.x, step.y));
            }
            return path;
        }
    }
}
