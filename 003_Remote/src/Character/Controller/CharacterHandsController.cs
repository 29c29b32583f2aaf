/*
 * Places the hand gear and weapon into the left and right hand containers and poses both hands for
 * the current facing. Every trigger, whether a change of either item or of orientation, re-runs
 * AssignGear, which redoes the whole layout from the model rather than patching one hand.
 * West-facing orientations swap which container gets which item. Wherever an orientation is known,
 * the item placed in the left container is turned to its back side.
 */
using System;
using Character.ChangeableParts;
using Isometric.IsoOrientation;
using UnityEngine;

namespace Character.Controller
{
    [ExecuteInEditMode]
    public class CharacterHandsController : BaseCharacterController
    {
        public HasChangeableParts LeftHand;
        private Transform leftTransform;
        public HasChangeableParts RightHand;
        private Transform rightTransform;

        /// <summary>
        /// Caches the hand transforms so AssignGear can pose them; RightHand and LeftHand must be
        /// assigned before Awake runs.
        /// </summary>
        private void Awake()
        {
            rightTransform = RightHand.transform;
            leftTransform = LeftHand.transform;
        }

        protected override void ClearOrientationListenerImplementation()
        {
            WorldObjectModel.OrientationChanged -= OnIsoOrientationChanged;
        }

        protected override void AddOrientationListenerImplementation()
        {
            WorldObjectModel.OrientationChanged += OnIsoOrientationChanged;
        }

        private void OnIsoOrientationChanged(object sender, IsoOrientationType e)
        {
            AssignGear();
        }

        protected override void ClearAppearanceListenerImplementation()
        {
            AppearanceModel.RightWeaponChangedEvent -= OnRightHandGearChanged;
            AppearanceModel.LeftWeaponChangedEvent -= OnLeftHandGearChanged;
        }

        protected override void AddAppearanceListenerImplementation()
        {
            AppearanceModel.RightWeaponChangedEvent += OnRightHandGearChanged;
            AppearanceModel.LeftWeaponChangedEvent += OnLeftHandGearChanged;

            OnRightHandGearChanged(this, EventArgs.Empty);
            OnLeftHandGearChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Both item handlers redo the full layout, since in west orientations a change to either
        /// item affects both containers.
        /// </summary>
        private void OnRightHandGearChanged(object sender, EventArgs e)
        {
            AssignGear();
        }

        private void OnLeftHandGearChanged(object sender, EventArgs e)
        {
            AssignGear();
        }

        private void AssignGear()
        {
            if (!AppearanceModel)
                return;

            // Without an orientation model the plain layout is used: hand gear on the left, weapon
            // on the right, with no flip or pose.
            if (WorldObjectModel == null)
            {
                ChangePart(AppearanceModel.HandGear, LeftHand);
                ChangePart(AppearanceModel.Weapon, RightHand);

                return;
            }

            switch (WorldObjectModel.Orientation)
            {
                // Unlisted orientations change nothing, leaving the previous attachment and pose.
                default:
                    break;
                // NorthEast: the left container is rotated 180° and mirrored on X, and the right
                // container is rotated 270° and mirrored on Y.
                case IsoOrientationType.NorthEast:
                    ChangePartFlipBack(AppearanceModel.HandGear, LeftHand);
                    ChangePart(AppearanceModel.Weapon, RightHand);

                    leftTransform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
                    rightTransform.localRotation = Quaternion.Euler(new Vector3(0, 0, 270));
                    rightTransform.localScale = new Vector3(1, -1, 1);
                    leftTransform.localScale = new Vector3(-1, 1, 1);
                    break;
                // NorthWest uses the south rotations (right 90°, left 0°) but mirrors the right
                // container on X and the left on Y.
                case IsoOrientationType.NorthWest:
                    ChangePart(AppearanceModel.HandGear, RightHand);
                    ChangePartFlipBack(AppearanceModel.Weapon, LeftHand);

                    rightTransform.localRotation = Quaternion.Euler(new Vector3(0, 0, 90));
                    leftTransform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                    rightTransform.localScale = new Vector3(-1, 1, 1);
                    leftTransform.localScale = new Vector3(1, -1, 1);
                    break;
                case IsoOrientationType.SouthEast:
                    ChangePartFlipBack(AppearanceModel.HandGear, LeftHand);
                    ChangePart(AppearanceModel.Weapon, RightHand);

                    // South orientations reset both scales to 1, so mirroring left by a north pose
                    // does not carry over.
                    rightTransform.localRotation = Quaternion.Euler(new Vector3(0, 0, 90));
                    leftTransform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                    rightTransform.localScale = new Vector3(1, 1, 1);
                    leftTransform.localScale = new Vector3(1, 1, 1);
                    break;
                case IsoOrientationType.SouthWest:
                    ChangePart(AppearanceModel.HandGear, RightHand);
                    ChangePartFlipBack(AppearanceModel.Weapon, LeftHand);

                    leftTransform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                    rightTransform.localRotation = Quaternion.Euler(new Vector3(0, 0, 90));
                    rightTransform.localScale = new Vector3(1, 1, 1);
                    leftTransform.localScale = new Vector3(1, 1, 1);
                    break;
            }
        }

        /// <summary>
        /// Attaches the part, then shows its back side; returns the attached object or null.
        /// </summary>
        private GameObject ChangePartFlipBack(GameObject sourceGameOb, HasChangeableParts container)
        {
            var go = ChangePart(sourceGameOb, container);

            if (go) FlipSide(go, false);

            return go;
        }
    }
}
