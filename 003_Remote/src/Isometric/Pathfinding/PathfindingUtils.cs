/*
 * Copies the start of a path into a new Path after checking that the requested length lies between
 * 1 and the source's node count. The loop advances the enumerator length + 1 times and pushes each
 * non-null node with its index.
 */
using System;
using AStar_2D;

namespace Isometric.Pathfinding
{
	public static class PathfindingUtils
	{
		public static Path ClampPath(Path source, int length)
		{
			if (source == null)
			{
				throw new ArgumentNullException("source");
			}

			if (length < 1 || length > source.NodeCount)
			{
				throw new ArgumentOutOfRangeException("length");
			}

			Path path;
			using (var enumerator = source.GetEnumerator())
			{
				path = new Path();
				for (var i = 0; i < length + 1; ++i)
				{
					enumerator.MoveNext();
					if (enumerator.Current != null)
					{
						path.push(enumerator.Current, enumerator.Current.Index);
					}
				}
			}

			return path;
		}
	}
}
