/*
 * Composite orientation behavior for objects with a single visual. The south-facing flips also
 * flip every IsoVisualContainer under the root, SouthWest flipped and SouthEast unflipped, before
 * running the base repositioning.
 */
using System.Collections.Generic;
using IsoTools;
using UnityEngine;
using WorldObject;

namespace Isometric.IsoOrientation.OrientationBehavior.Composite
{
    /// <summary>
    /// Only one visual is available. Doesn't support 4 directions
    /// </summary>
    public class SingleVisualCompositeOrientator : BaseCompositeOrientator
    {
        public SingleVisualCompositeOrientator(IsoObject rootIsoObject,
                                               IList<IsoObject> isoObjectComponents) : base(rootIsoObject, isoObjectComponents)
        {
        }

        public override void FlipSouthWest(bool reposition = true)
        {
            // Found afresh on each call, so containers added after construction are included;
            // inactive ones are skipped by GetComponentsInChildren.
            IsoVisualContainer[] visualContainers = RootIsoObject.GetComponentsInChildren<IsoVisualContainer>();
            foreach (IsoVisualContainer visualContainer in visualContainers)
            {
                visualContainer.Flip(true);
            }
            
            base.FlipSouthWest(reposition);
        }

        public override void FlipSouthEast(bool reposition = true)
        {
            IsoVisualContainer[] visualContainers = RootIsoObject.GetComponentsInChildren<IsoVisualContainer>();
            foreach (IsoVisualContainer visualContainer in visualContainers)
            {
                visualContainer.Flip(false);
            }
            
            base.FlipSouthEast(reposition);
        }
    }
}
