/*
 * Handles objects that have a front and a back visual under the root's first child, covering four
 * directions by mirroring. South directions show the front and north directions show the back.
 * North-east and south-west also set the container's x scale to -1, so the same art faces the
 * other way. Each override runs the base footprint swap first, then sets scale and visibility.
 */
using IsoTools;
using Isometric.IsoOrientation.OrientationBehavior.FlipColliders;
using UnityEngine;
using WorldObject.Base;

namespace Isometric.IsoOrientation.OrientationBehavior.Simple
{
    public class FourSidesTwoVisualSimpleOrientator : BaseSimpleOrientator
    {
        private readonly GameObject backGameObject;
        private readonly GameObject frontGameObject;

        public FourSidesTwoVisualSimpleOrientator(WorldObjectModel model, IsoObject rootIsoObject, FlipCollidersFactory colliderFlipperFactory = null) :
            base(model, rootIsoObject, colliderFlipperFactory)
        {
            // Child 0 is the front and child 1 is the back. The object starts with the front
            // visible.
            frontGameObject = RootIsoObject.transform.GetChild(0).GetChild(0).gameObject;
            backGameObject = RootIsoObject.transform.GetChild(0).GetChild(1).gameObject;
            frontGameObject.SetActive(true);
            backGameObject.SetActive(false);
        }

        public override void FlipNorthEast(bool reposition = true)
        {
            base.FlipNorthEast(reposition);
            // The scale is set on the whole visual container, so both children are mirrored. The
            // unmirrored directions reset it to 1.
            RootIsoObject.transform.GetChild(0).localScale = new Vector3(-1, 1, 1);
            frontGameObject.SetActive(false);
            backGameObject.SetActive(true);
        }

        public override void FlipNorthWest(bool reposition = true)
        {
            base.FlipNorthWest(reposition);
            RootIsoObject.transform.GetChild(0).localScale = new Vector3(1, 1, 1);
            frontGameObject.SetActive(false);
            backGameObject.SetActive(true);
        }

        public override void FlipSouthWest(bool reposition = true)
        {
            base.FlipSouthWest(reposition);
            RootIsoObject.transform.GetChild(0).localScale = new Vector3(-1, 1, 1);
            frontGameObject.SetActive(true);
            backGameObject.SetActive(false);
        }

        public override void FlipSouthEast(bool reposition = true)
        {
            base.FlipSouthEast(reposition);
            RootIsoObject.transform.GetChild(0).localScale = new Vector3(1, 1, 1);
            frontGameObject.SetActive(true);
            backGameObject.SetActive(false);
        }
    }
}
