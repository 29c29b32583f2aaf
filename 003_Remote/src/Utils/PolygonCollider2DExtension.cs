using UnityEngine;

namespace Utils
{
    public static class PolygonCollider2DExtension
    {
        /// <summary>
        /// Mirrors one collider path horizontally by negating each point's x in local space, so (2,
        /// 3) becomes (-2, 3).
        /// </summary>
        public static void FlipPath(this PolygonCollider2D self, int pathIndex)
        {
            var path = self.GetPath(pathIndex);
            var newPath = new Vector2[path.Length];

            for (var i = 0; i < path.Length; ++i)
            {
                var vector = path[i];
                newPath[i] = new Vector2(vector.x * -1, vector.y);
            }

            // The point order is kept, so the winding direction of the mirrored path is reversed.
            self.SetPath(pathIndex, newPath);
        }
    }
}
