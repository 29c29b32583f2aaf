/*
 * Turns an object that has a single visual between the two southern directions by mirroring its
 * visual container on x, then lets the base class update the footprint.
 */
using System;
using IsoTools;
using Isometric.IsoOrientation.OrientationBehavior.FlipColliders;
using UnityEngine;
using WorldObject.Base;

namespace Isometric.IsoOrientation.OrientationBehavior.Simple
{
    public class SingleVisualSimpleOrientator : BaseSimpleOrientator
    {
        public SingleVisualSimpleOrientator(WorldObjectModel model, IsoObject rootIsoObject, FlipCollidersFactory colliderFlipperFactory = null) : base(model,
                        rootIsoObject, colliderFlipperFactory)
        {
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
            // Mirroring is set before the base call and is independent of the footprint. The base
            // call then swaps sizeX and sizeY and shifts the model. South-east resets the scale to
            // 1.
            RootIsoObject.transform.GetChild(0).localScale = new Vector3(-1, 1, 1);
            base.FlipSouthWest(reposition);
        }

        public override void FlipSouthEast(bool reposition = true)
        {
            RootIsoObject.transform.GetChild(0).localScale = new Vector3(1, 1, 1);
            base.FlipSouthEast(reposition);
        }
    }
}
