/*
 * Swaps the x and y size of an IsoObject's box collider when the object is flipped. Flip ignores
 * calls that repeat the current state, so the first Flip(false) does nothing. On a change it
 * lazily reads the root size and collider, then writes the collider size and offset.
 */
using IsoTools;
using IsoTools.Physics;
using UnityEngine;
using Zenject;

namespace Isometric.IsoOrientation.OrientationBehavior.FlipColliders
{
    public class BaseFlipColliders : IFlipColliders
    {
        protected bool IsCurrentlyFlipped;

        protected IsoObject IsoObject;
        
        private IsoBoxCollider isoBoxCollider;
        private Vector2 rootIsoSize;

        [Inject]
        public BaseFlipColliders(IsoObject isoObject)
        {
            IsoObject = isoObject;
        }

        public virtual void Flip(bool isFlipped)
        {
            if (IsCurrentlyFlipped == isFlipped)
                return;

            Initialize();

            IsCurrentlyFlipped = isFlipped;

            if (isoBoxCollider != null)
            {
                FlipIsoCollider(isFlipped);
            }
        }

        private void FlipIsoCollider(bool isFlipped)
        {
            if (!isFlipped)
            {
                isoBoxCollider.size = new Vector3(rootIsoSize.y, rootIsoSize.x, isoBoxCollider.size.z);
                isoBoxCollider.offset = new Vector3(rootIsoSize.y / 2, rootIsoSize.x / 2, isoBoxCollider.offset.z);
            }
            else
            {
                // Example: with a recorded size of 2 by 3, flipped gives size 2 by 3 and offset
                // (1,1.5), and unflipped gives size 3 by 2 and offset (1.5,1); z values are kept.
                isoBoxCollider.size = new Vector3(rootIsoSize.x, rootIsoSize.y, isoBoxCollider.size.z);
                isoBoxCollider.offset = new Vector3(rootIsoSize.x / 2, rootIsoSize.y / 2, isoBoxCollider.offset.z);
            }
        }

        /// <returns>True if Initialize worked. Is false if it has already been initialized</returns>
        protected virtual bool Initialize()
        {
            // Once a collider is found, later calls return false and the first recorded size stays
            // fixed.
            if (isoBoxCollider != null)
                return false;
            
            rootIsoSize = new Vector2(IsoObject.sizeX, IsoObject.sizeY);
            
            isoBoxCollider = IsoObject.GetComponent<IsoBoxCollider>();

            return true;
        }
    }
}
