/*
 * Swaps the body and back-gear sprites when the appearance model changes, and turns both to front
 * or back as the orientation changes. Each change handler stores the part that ChangePart returns
 * and then re-runs FlipGears, so a freshly attached part immediately matches the current facing.
 */
using System;
using Character.ChangeableParts;
using Character.ChangeableParts.TwoSided;
using Isometric.IsoOrientation;
using UnityEngine;

namespace Character.Controller
{
    [ExecuteInEditMode]
    public class CharacterBodyController : BaseCharacterController
    {
        [HideInInspector]
        [SerializeField]
        private GameObject backgearPart;

        [HideInInspector]
        [SerializeField]
        private GameObject bodyPart;

        public HasChangeableParts BackGear;
        public HasChangeableParts Body;

        protected override void ClearOrientationListenerImplementation()
        {
            WorldObjectModel.OrientationChanged -= OnIsoOrientationChanged;
        }

        protected override void AddOrientationListenerImplementation()
        {
            WorldObjectModel.OrientationChanged += OnIsoOrientationChanged;
        }

        protected override void ClearAppearanceListenerImplementation()
        {
            AppearanceModel.BodyChangedEvent -= OnBodyChanged;
            AppearanceModel.BackItemChangedEvent -= OnBackItemChanged;
        }

        protected override void AddAppearanceListenerImplementation()
        {
            AppearanceModel.BodyChangedEvent += OnBodyChanged;
            AppearanceModel.BackItemChangedEvent += OnBackItemChanged;

            // Calling the handlers right after subscribing applies the model's current body and
            // back item without waiting for an event.
            OnBodyChanged(this, EventArgs.Empty);
            OnBackItemChanged(this, EventArgs.Empty);
        }

        private void OnIsoOrientationChanged(object sender, IsoOrientationType e)
        {
            FlipGears();
        }

        private void FlipGears()
        {
            switch (WorldObjectModel.Orientation)
            {
                // Orientations other than the four listed leave both parts as they are.
                default:
                    break;
                // North-facing orientations show the back side of each part and south-facing ones
                // the front; FlipSide ignores a null part.
                case IsoOrientationType.NorthEast:
                    FlipSide(bodyPart, false);
                    FlipSide(backgearPart, false);
                    break;
                case IsoOrientationType.NorthWest:
                    FlipSide(bodyPart, false);
                    FlipSide(backgearPart, false);
                    break;
                case IsoOrientationType.SouthEast:
                    FlipSide(bodyPart, true);
                    FlipSide(backgearPart, true);
                    break;
                case IsoOrientationType.SouthWest:
                    FlipSide(bodyPart, true);
                    FlipSide(backgearPart, true);
                    break;
            }
        }

        /// <summary>
        /// Re-flips both parts, not only the body, because FlipGears always handles the pair.
        /// </summary>
        private void OnBodyChanged(object sender, EventArgs e)
        {
            bodyPart = ChangePart(AppearanceModel.Body, Body);
            FlipGears();
        }

        private void OnBackItemChanged(object sender, EventArgs e)
        {
            backgearPart = ChangePart(AppearanceModel.BackItem, BackGear);
            FlipGears();
        }
    }
}
