/*
 * Shows one of four separate visuals, one per direction, under the root object's first child. The
 * visual children must be ordered south-east, south-west, north-west, north-east, because the
 * constructor reads them by index and starts on south-east. Each Flip override activates the
 * matching child before the base class swaps the footprint and moves the model.
 */
using IsoTools;
using Isometric.IsoOrientation.OrientationBehavior.FlipColliders;
using UnityEngine;
using WorldObject.Base;

namespace Isometric.IsoOrientation.OrientationBehavior.Simple
{
    /// <summary>
    ///     Orientator with four visual ways to show.
    /// </summary>
    public class FourSideFourVisualSimpleOrientator : BaseSimpleOrientator
    {
        /// <summary>
        /// The same four objects in the same order, iterated so all of them can be hidden before
        /// one is shown.
        /// </summary>
        private readonly GameObject[] allOrientations;
        private readonly GameObject northEastGameObject;
        private readonly GameObject northWestGameObject;
        private readonly GameObject southEastGameObject;
        private readonly GameObject southWestGameObject;

        public FourSideFourVisualSimpleOrientator(WorldObjectModel model, IsoObject rootIsoObject, FlipCollidersFactory colliderFlipperFactory = null) : base(model, rootIsoObject, colliderFlipperFactory)
        {
            // The container needs at least four children. The factory picks this class only when
            // the count is four, or five with receivers.
            southEastGameObject = RootIsoObject.transform.GetChild(0).GetChild(0).gameObject;
            southWestGameObject = RootIsoObject.transform.GetChild(0).GetChild(1).gameObject;
            northWestGameObject = RootIsoObject.transform.GetChild(0).GetChild(2).gameObject;
            northEastGameObject = RootIsoObject.transform.GetChild(0).GetChild(3).gameObject;
            allOrientations = new[] {southEastGameObject, southWestGameObject, northWestGameObject, northEastGameObject};
            // Starting on south-east leaves exactly one visual active before any flip happens.
            DeactivateAllExcept(southEastGameObject);
        }

        public override void FlipNorthEast(bool reposition = true)
        {
            DeactivateAllExcept(northEastGameObject);
            base.FlipNorthEast(reposition);
        }

        public override void FlipNorthWest(bool reposition = true)
        {
            DeactivateAllExcept(northWestGameObject);
            base.FlipNorthWest(reposition);
        }

        public override void FlipSouthWest(bool reposition = true)
        {
            DeactivateAllExcept(southWestGameObject);
            base.FlipSouthWest(reposition);
        }

        public override void FlipSouthEast(bool reposition = true)
        {
            DeactivateAllExcept(southEastGameObject);
            base.FlipSouthEast(reposition);
        }

        /// <summary>
        /// Deactivating everything first keeps exactly one child active, whichever one was shown
        /// before.
        /// </summary>
        private void DeactivateAllExcept(GameObject exception)
        {
            foreach (var child in allOrientations)
            {
                child.SetActive(false);
            }
            exception.SetActive(true);
        }
    }
}
