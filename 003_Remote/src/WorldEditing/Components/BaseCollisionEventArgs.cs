/*
 * Event payload that pairs a 2D collider with an IsoObject passed in as its parent. Both are fixed
 * at construction.
 */
using System;
using IsoTools;
using UnityEngine;

namespace WorldEditing.Components
{
	public class BaseCollisionEventArgs : EventArgs
	{
		public Collider2D Collider;
		public IsoObject Parent;

		public BaseCollisionEventArgs(Collider2D collider, IsoObject parent)
		{
			Collider = collider;
			Parent = parent;
		}
	}
}
