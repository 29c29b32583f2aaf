/*
 * Value type that pairs a position to check with an isometric direction and a cardinal corner
 * direction. Because it is a struct, it is copied on assignment.
 */
using Isometric.IsoOrientation;
using UnityEngine;

namespace Isometric.Placeholder
{
    public struct ChainedCornerDetection
    {
        public Vector2 PosToCheck;
        public IsoOrientationType Direction;
        public CardinalOrientationType CornerDirection;

        public ChainedCornerDetection(Vector2 posToCheck, IsoOrientationType direction, CardinalOrientationType cornerDirection)
        {
            PosToCheck = posToCheck;
            Direction = direction;
            CornerDirection = cornerDirection;
        }
    }
}
