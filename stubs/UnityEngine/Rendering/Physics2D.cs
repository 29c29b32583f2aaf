// Engine stand-in (replaces Unity's UnityEngine): 2D colliders hold their shapes; there is no simulation, OverlapPoint tests their boxes.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        public virtual Bounds bounds => new Bounds(transform.position + (Vector3)offset, Vector3.zero);

        /// <summary>
        /// Tests only the axis-aligned bounds, so a point inside a polygon's box but outside its
        /// shape, or inside a rotated box's outer box, counts as a hit; Unity tests the collider's
        /// actual shape.
        /// </summary>
        public bool OverlapPoint(Vector2 point)
        {
            var b = bounds;
            return point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y;
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        public override Bounds bounds => new Bounds(transform.TransformPoint(offset), Vector3.Scale(size, transform.lossyScale));
    }

    public sealed class PolygonCollider2D : Collider2D
    {
        private List<Vector2[]> paths = new List<Vector2[]> { new Vector2[0] };

        public Vector2[] points
        {
            get => GetPath(0);
            set => SetPath(0, value);
        }

        public Vector2[] GetPath(int index) => (Vector2[])paths[index].Clone();

        public void SetPath(int index, Vector2[] points) => paths[index] = (Vector2[])points.Clone();

        public override Bounds bounds
        {
            get
            {
                var all = paths.SelectMany(p => p).Select(p => transform.TransformPoint(p + offset)).ToArray();
                if (all.Length == 0)
                {
                    return base.bounds;
                }
                var b = new Bounds(all[0], Vector3.zero);
                foreach (var p in all)
                {
                    b.Encapsulate(p);
                }
                return b;
            }
        }
    }

    public static class Physics2D
    {
        private static IEnumerable<Collider2D> Hits(Vector2 point) =>
            Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled && c.OverlapPoint(point));

        public static Collider2D OverlapPoint(Vector2 point) => Hits(point).FirstOrDefault();

        public static int OverlapPointNonAlloc(Vector2 point, Collider2D[] results)
        {
            var n = 0;
            foreach (var c in Hits(point))
            {
                if (n == results.Length)
                {
                    break;
                }
                results[n++] = c;
            }
            return n;
        }
    }
}
