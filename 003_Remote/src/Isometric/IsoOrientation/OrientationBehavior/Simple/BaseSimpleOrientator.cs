/*
 * Holds the footprint logic shared by orientators that turn an object to one of four directions.
 * North-east and south-west swap sizeX and sizeY against the constructed footprint, while
 * north-west and south-east restore it. The model's position is shifted so the swapped footprint
 * stays in place. Subclasses override the Flip methods to change visuals and call the base version
 * for the footprint.
 */
using IsoTools;
using Isometric.IsoOrientation.Interfaces;
using Isometric.IsoOrientation.OrientationBehavior.FlipColliders;
using UnityEngine;
using WorldObject.Base;

namespace Isometric.IsoOrientation.OrientationBehavior.Simple
{
    public abstract class BaseSimpleOrientator : IOrientationBehavior
    {
        protected readonly IsoObject RootIsoObject;
        private readonly FlipCollidersFactory colliderFlipperFactory;
        /// <summary>
        /// Captured at construction and treated as the unswapped footprint. Later swaps never
        /// change it.
        /// </summary>
        private readonly Vector2 isoSize;
        private readonly WorldObjectModel model;
        /// <summary>
        /// Created lazily on the first flip, and only when a factory was injected.
        /// </summary>
        private IFlipColliders colliderFlipper;

        protected BaseSimpleOrientator(WorldObjectModel model, IsoObject rootIsoObject, FlipCollidersFactory colliderFlipperFactory = null)
        {
            this.model = model;
            RootIsoObject = rootIsoObject;
            this.colliderFlipperFactory = colliderFlipperFactory;
            isoSize = new Vector2(RootIsoObject.sizeX, RootIsoObject.sizeY);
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

        private void Reposition(bool isFlipped, bool reposition)
        {
            if (colliderFlipperFactory != null && colliderFlipper == null)
            {
                colliderFlipper = colliderFlipperFactory?.Create(RootIsoObject);
            }
            if (RootIsoObject.enabled == false) RootIsoObject.enabled = true;
            int posX;
            int posY;
            if (isFlipped)
            {
                // The shift is zero when the footprint is already swapped, so repeated flips the
                // same way don't drift. Otherwise it is half the size difference: for isoSize
                // (4,2), diff = 1, the position moves by (+1,-1) and the size becomes (2,4).
                var diff = RootIsoObject.sizeX == isoSize.y && RootIsoObject.sizeY == isoSize.x ? 0 : Mathf.RoundToInt((isoSize.x - isoSize.y) / 2);
                posX = Mathf.RoundToInt(model.Position.x + diff);
                posY = Mathf.RoundToInt(model.Position.y - diff);
                RootIsoObject.sizeX = isoSize.y;
                RootIsoObject.sizeY = isoSize.x;
            }
            else
            {
                // Mirrors the branch above. Going from a swapped (2,4) back to (4,2) moves the
                // position by (-1,+1), which undoes the earlier shift.
                var diff = RootIsoObject.sizeX == isoSize.x && RootIsoObject.sizeY == isoSize.y ? 0 : Mathf.RoundToInt((isoSize.x - isoSize.y) / 2);
                posX = Mathf.RoundToInt(model.Position.x - diff);
                posY = Mathf.RoundToInt(model.Position.y + diff);
                RootIsoObject.sizeX = isoSize.x;
                RootIsoObject.sizeY = isoSize.y;
            }
            // With reposition false, only the footprint and colliders change and the model keeps
            // its position.
            if (reposition)
                model.Position = new Vector3(posX, posY);

            colliderFlipper?.Flip(isFlipped);
        }
    }
}
