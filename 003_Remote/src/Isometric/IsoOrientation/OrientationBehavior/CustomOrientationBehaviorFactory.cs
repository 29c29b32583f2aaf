/*
 * Chooses and builds the orientation behavior for a world object from its definition and the
 * layout of its hierarchy. Composite objects get one orientator that covers every child IsoObject.
 * Other objects are matched by how many children sit under the parent's first child, with one slot
 * subtracted when an NpcReceiverList holds receivers; anything unmatched falls back to the
 * single-visual orientator. Zenject's container builds each result and receives the root IsoObject
 * (and, for composites, the child list) as extra arguments.
 */
using System.Collections.Generic;
using System.Linq;
using IsoTools;
using Isometric.IsoOrientation.Interfaces;
using Isometric.IsoOrientation.OrientationBehavior.Composite;
using Isometric.IsoOrientation.OrientationBehavior.Simple;
using JetBrains.Annotations;
using UnityEngine;
using Zenject;

namespace Isometric.IsoOrientation.OrientationBehavior
{
	public class CustomOrientationBehaviorFactory : IFactory<GameObject, IIsoOrientationDef, IOrientationBehavior>
	{
		private readonly DiContainer container;

		[UsedImplicitly]
		public CustomOrientationBehaviorFactory(DiContainer container)
		{
			this.container = container;
		}

		public IOrientationBehavior Create(GameObject parent, IIsoOrientationDef def)
		{
			// A non-empty receiver list takes one child of the visual container, so each count
			// below is shifted by one. For example, a four-direction object with receivers and 3
			// children gets the two-visual orientator.
			var receiverChildCount = 0;
			if (parent.GetComponent<NpcReceiverList>() != null && parent.GetComponent<NpcReceiverList>().NpcReceivers.Count != 0)
			{
				receiverChildCount = 1;
			}
			var rootIsoObject = parent.GetComponent<IsoObject>();

			if (def.IsCompositeObject)
			{
				// GetComponentsInChildren includes the parent's own IsoObject, so the root is
				// removed to leave only the model parts.
				var modelIsoObjects = parent.GetComponentsInChildren<IsoObject>().ToList();
				modelIsoObjects.Remove(rootIsoObject);

				return container.Instantiate<SingleVisualCompositeOrientator>(new List<object> {rootIsoObject, modelIsoObjects});
			}
			var visualChildCount = parent.transform.GetChild(0).childCount;
			if (def.IsFourDirections)
			{
				if (visualChildCount == 2+receiverChildCount)
				{
					return container.Instantiate<FourSidesTwoVisualSimpleOrientator>(new[] {rootIsoObject});
				}
				if (visualChildCount == 4+receiverChildCount)
				{
					return container.Instantiate<FourSideFourVisualSimpleOrientator>(new[] {rootIsoObject});
				}
			}
			else
			{
				if (visualChildCount == 1+receiverChildCount)
				{
					return container.Instantiate<SingleVisualSimpleOrientator>(new[] {rootIsoObject});
				}
				if (visualChildCount == 2+receiverChildCount)
				{
					return container.Instantiate<TwoSideSimpleOrientator>(new[] {rootIsoObject});
				}
			}

			// Reached for any count that matches none of the cases above, such as a four-direction
			// object with 3 children and no receivers.
			return container.Instantiate<SingleVisualSimpleOrientator>(new[] {rootIsoObject});
		}

	}

	public class OrientationBehaviorFactory : PlaceholderFactory<GameObject, IIsoOrientationDef, IOrientationBehavior>
	{
	}
}
