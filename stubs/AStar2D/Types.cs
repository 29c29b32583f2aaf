// A* Pathfinding 2D stand-in (replaces the AStar_2D asset): grid index, node interface, request status and agent enums.
using UnityEngine;

namespace AStar_2D
{
    public class Index
    {
        public Index(int x, int y)
        {
            X = x;
            Y = y;
        }

        public int X { get; }

        public int Y { get; }

        public override bool Equals(object obj) => obj is Index other && other.X == X && other.Y == Y;

        public override int GetHashCode() => X * 73856093 ^ Y * 19349663;

        public override string ToString() => "[" + X + ", " + Y + "]";
    }

    public interface IPathNode
    {
        bool IsWalkable { get; }

        float Weighting { get; }

        Vector3 WorldPosition { get; }
    }

    public enum PathRequestStatus
    {
        Found,
        Success = Found,
        AStar_Success = Found,
        NotPossible,
        InvalidIndex,
        GridNotReady
    }

    public delegate void PathRequestDelegate(Path path, PathRequestStatus status);

    public enum AgentState
    {
        Stopped,
        Running,
        Calculating,
        Freeze = Stopped,
        InMovement = Running
    }

    [System.Flags]
    public enum AgentDirection
    {
        East = 1,
        West = 2,
        SouthEast = 4 | East,
        NorthWest = 8 | West,
        SouthWest = SouthEast | West,
        NorthEast = NorthWest | East
    }
}

namespace AStar_2D.Pathfinding
{
    public enum DiagonalMode
    {
        NoDiagonal,
        Diagonal,
        DiagonalNoCutting
    }
}
