/*
 * Swaps the head, hat and hair sprites when the appearance model changes, tints head and hair with
 * the model's colors, and turns all three to front or back as the orientation changes. Part
 * handlers store what ChangePart returns, apply the matching color where there is one, and re-run
 * FlipGears. Color handlers only retint the part already attached. Subscribing to orientation
 * flips the parts at once, so enabling the component applies the current facing without waiting
 * for an event.
 */
using System;
using Character.ChangeableParts;
using Isometric.IsoOrientation;
using UnityEngine;

namespace Character.Controller
{
    [ExecuteInEditMode]
    public class CharacterHeadController : BaseCharacterController
    {
        /// <summary>
        /// hairPart, hatPart and headPart hold the last attached objects and are used by FlipGears
        /// and recoloring; each is null when its container had nothing attached.
        /// </summary>
        [HideInInspector]
        [SerializeField]
        private GameObject hairPart;

        [HideInInspector]
        [SerializeField]
        private GameObject hatPart;

        [HideInInspector]
        [SerializeField]
        private GameObject headPart;

        public HasChangeableParts Hair;
        public HasChangeableParts Hat;
        public HasChangeableParts Head;

        protected override void ClearOrientationListenerImplementation()
        {
            WorldObjectModel.OrientationChanged -= OnIsoOrientationChanged;
        }

        protected override void AddOrientationListenerImplementation()
        {
            WorldObjectModel.OrientationChanged += OnIsoOrientationChanged;

            FlipGears();
        }

        private void OnIsoOrientationChanged(object sender, IsoOrientationType e)
        {
            FlipGears();
        }

        private void FlipGears()
        {
            switch (WorldObjectModel.Orientation)
            {
                default:
                    break;
                // North-facing orientations show back sides and south-facing ones front sides;
                // other values leave the parts as they are.
                case IsoOrientationType.NorthEast:
                    FlipSide(hatPart, false);
                    FlipSide(hairPart, false);
                    FlipSide(headPart, false);
                    break;
                case IsoOrientationType.NorthWest:
                    FlipSide(hatPart, false);
                    FlipSide(hairPart, false);
                    FlipSide(headPart, false);
                    break;
                case IsoOrientationType.SouthEast:
                    FlipSide(hatPart, true);
                    FlipSide(hairPart, true);
                    FlipSide(headPart, true);
                    break;
                case IsoOrientationType.SouthWest:
                    FlipSide(hatPart, true);
                    FlipSide(hairPart, true);
                    FlipSide(headPart, true);
                    break;
            }
        }

        protected override void ClearAppearanceListenerImplementation()
        {
            AppearanceModel.HeadChangedEvent -= OnHeadChanged;
            AppearanceModel.HatChangedEvent -= OnHatChanged;
            AppearanceModel.HairChangedEvent -= OnHairChanged;
            AppearanceModel.HairColorChangedEvent -= OnHairColorChanged;
            AppearanceModel.HeadColorChangedEvent -= OnHeadColorChanged;
        }

        protected override void AddAppearanceListenerImplementation()
        {
            AppearanceModel.HeadChangedEvent += OnHeadChanged;
            AppearanceModel.HatChangedEvent += OnHatChanged;
            AppearanceModel.HairChangedEvent += OnHairChanged;
            AppearanceModel.HairColorChangedEvent += OnHairColorChanged;
            AppearanceModel.HeadColorChangedEvent += OnHeadColorChanged;

            // Parts are attached before the color handlers run, so the initial colors land on the
            // current head and hair.
            OnHeadChanged(this, EventArgs.Empty);
            OnHatChanged(this, EventArgs.Empty);
            OnHairChanged(this, EventArgs.Empty);
            OnHairColorChanged(this, EventArgs.Empty);
            OnHeadColorChanged(this, EventArgs.Empty);
        }

        private void OnHeadChanged(object sender, EventArgs e)
        {
            headPart = ChangePart(AppearanceModel.Head, Head);
            // The color is applied on every head swap, since a newly attached object would not
            // otherwise carry the model's color.
            if (headPart != null) ChangeColor(headPart.GetComponentInChildren<SpriteRenderer>(), AppearanceModel.HeadColor);

            FlipGears();
        }

        private void OnHatChanged(object sender, EventArgs e)
        {
            // The hat is never tinted; it is only flipped.
            hatPart = ChangePart(AppearanceModel.Hat, Hat);

            FlipGears();
        }

        private void OnHeadColorChanged(object sender, EventArgs e)
        {
            // Reads the head through the container's PartAttached rather than through the headPart
            // field.
            if (Head.PartAttached != null)
            {
                ChangeColor(Head.PartAttached.GetComponentInChildren<SpriteRenderer>(), AppearanceModel.HeadColor);
            }
        }

        private void OnHairChanged(object sender, EventArgs e)
        {
            hairPart = ChangePart(AppearanceModel.Hair, Hair);
            if (hairPart != null) ChangeColor(hairPart.GetComponentInChildren<SpriteRenderer>(), AppearanceModel.HairColor);

            FlipGears();
        }

        private void OnHairColorChanged(object sender, EventArgs e)
        {
            // Does nothing until a hair part has been attached.
            if (hairPart != null)
                ChangeColor(hairPart.GetComponentInChildren<SpriteRenderer>(), AppearanceModel.HairColor);
        }

        /// <summary>
        /// Tints only the first SpriteRenderer that GetComponentInChildren finds (the object itself
        /// first, then its children); other renderers on the part keep their color.
        /// </summary>
        public void ChangeColor(SpriteRenderer spriteRenderer, Color color)
        {
            spriteRenderer.color = color;
        }
    }
}
