/*
 * Base orientation behavior for objects made of several IsoObject parts under one root. The
 * constructor records the root's size and, for each part, its size and position relative to the
 * root. The four Flip methods reduce to a single flipped flag: true for NorthEast and SouthWest,
 * false for NorthWest and SouthEast. They pass it to Reposition along with the caller's reposition
 * flag. RepositionComponent rebuilds one part from its recorded rectangle, swapping x and y when
 * flipped and restoring the recorded layout otherwise.
 */
using System.Collections.Generic;
using Isometric.IsoOrientation.Interfaces;
using Isometric.IsoOrientation.OrientationBehavior.FlipColliders;
using IsoTools;
using IsoTools.Physics;
using UnityEngine;
using Zenject;

namespace Isometric.IsoOrientation.OrientationBehavior.Composite
{
    public abstract class BaseCompositeOrientator : IOrientationBehavior
    {
        protected readonly IList<IsoObject> IsoObjectComponents;
        protected readonly IsoObject RootIsoObject;

        protected readonly Vector2 RootIsoSize;

        [InjectOptional]
        private FlipCollidersFactory colliderFlipperFactory;

        private IFlipColliders colliderFlipper;

        /// <summary>
        /// Keyed by part; Add throws if the same IsoObject appears twice in the component list.
        /// </summary>
        protected readonly Dictionary<IsoObject, Rect> ComponentOriginalPositions = new Dictionary<IsoObject, Rect>();
        
        /// <param name="isoObjectComponents">Immediate children IsoObject which are later used to reposition during flipping</param>
        protected BaseCompositeOrientator(IsoObject rootIsoObject, IList<IsoObject> isoObjectComponents)
        {
            RootIsoObject = rootIsoObject;
            RootIsoSize = new Vector2(RootIsoObject.sizeX, RootIsoObject.sizeY);

            IsoObjectComponents = isoObjectComponents;
            foreach (var component in isoObjectComponents)
            {
                ComponentOriginalPositions.Add(component, new Rect
                {
                    size = component.sizeXY, position = component.positionXY - RootIsoObject.positionXY
                });
            }
        }

        public virtual void FlipNorthEast(bool reposition = true)
        {
            Reposition(true, reposition);
        }
        
        public virtual void FlipNorthWest(bool reposition = true)
        {
            Reposition(false, reposition);
        }

        public virtual void FlipSouthWest(bool reposition = true)
        {
            Reposition(true, reposition);
        }

        public virtual void FlipSouthEast(bool reposition = true)
        {
            Reposition(false, reposition);
        }

        private void Reposition(bool flipped, bool reposition)
        {
        }

        /// <summary>
        /// Throws if the component was not passed to the constructor, since it looks up the
        /// recorded rectangle.
        /// </summary>
        private void RepositionComponent(IsoObject component, bool flipped)
        {
            IsoBoxCollider isoCollider = component.GetComponent<IsoBoxCollider>();

            Rect origPos = ComponentOriginalPositions[component];
            
            Vector3 newPosition;
            if (flipped)
            {
                // Example: a part recorded at offset (1,3) with size 2 by 4 moves to offset (3,1)
                // with size 4 by 2. Its collider gets size 4 by 2 and offset (2,1), keeping its z
                // size and z offset.
                newPosition = new Vector3(origPos.position.y, origPos.position.x);
                component.sizeX = origPos.height;
                component.sizeY = origPos.width;

                if (isoCollider != null)
                {
                    float colliderZSize = isoCollider.size.z;
                    float colliderZOffset = isoCollider.offset.z;
                    isoCollider.size = new Vector3(origPos.height, origPos.width, colliderZSize);
                    isoCollider.offset = new Vector3(origPos.height / 2, origPos.width / 2, colliderZOffset);
                }
            }
            else
            {
                newPosition = origPos.position;
                component.sizeX = origPos.width;
                component.sizeY = origPos.height;
                
                if (isoCollider != null)
                {
                    float colliderZSize = isoCollider.size.z;
                    float colliderZOffset = isoCollider.offset.z;
                    isoCollider.size = new Vector3(origPos.width, origPos.height, colliderZSize);
                    isoCollider.offset = new Vector3(origPos.width / 2, origPos.height / 2, colliderZOffset);
                }
            }
            
            // The relative offset is added to the root's current position, so parts follow the
            // root if it has moved since construction.
            component.positionXY = RootIsoObject.position + newPosition;
        }
    }
}
