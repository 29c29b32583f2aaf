/*
 * Handles objects with two separately drawn southern visuals, switching which child of the root's
 * first child is active instead of mirroring. Child 0 is the south-east art and child 1 the
 * south-west art. The object starts on south-east, and each southern Flip swaps visibility before
 * the base class updates the footprint.
 */
using System;
using IsoTools;
using Isometric.IsoOrientation.OrientationBehavior.FlipColliders;
using UnityEngine;
using WorldObject.Base;

namespace Isometric.IsoOrientation.OrientationBehavior.Simple
{
    public class TwoSideSimpleOrientator : BaseSimpleOrientator
    {
        private readonly GameObject southEastGameObject;
        private readonly GameObject southWestGameObject;

        public TwoSideSimpleOrientator(WorldObjectModel model, IsoObject rootIsoObject, FlipCollidersFactory colliderFlipperFactory = null) : base(model,
                        rootIsoObject, colliderFlipperFactory)
        {
            // The factory picks this class when the visual container has two children, or three
            // when NPC receivers are present.
            southEastGameObject = RootIsoObject.transform.GetChild(0).GetChild(0).gameObject;
            southWestGameObject = RootIsoObject.transform.GetChild(0).GetChild(1).gameObject;
            southEastGameObject.SetActive(true);
            southWestGameObject.SetActive(false);
        }

        public override void FlipNorthEast(bool reposition = true)
        {
            throw new NotImplementedException();
        }

        public override void FlipNorthWest(bool reposition = true)
        {
            throw new NotImplementedException();
        }

        public override void FlipSouthWest(bool reposition = true)
        {
            // Both children are set explicitly every time, so the result is correct whichever one
            // was active before.
            southWestGameObject.SetActive(true);
            southEastGameObject.SetActive(false);
            base.FlipSouthWest(reposition);
        }

        public override void FlipSouthEast(bool reposition = true)
        {
            southWestGameObject.SetActive(false);
            southEastGameObject.SetActive(true);
            base.FlipSouthEast(reposition);
        }
    }
}
