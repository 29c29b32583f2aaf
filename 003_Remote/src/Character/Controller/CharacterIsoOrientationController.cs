/*
 * Lays out a character's skeleton and sprite layer order for its isometric facing. It is a plain
 * object: the constructor subscribes to orientation changes on the world object model and to
 * back-item changes on the appearance model, then applies the current orientation at once. Dispose
 * removes both subscriptions. Rotate and the CurrentOrientation setter only write the orientation
 * to objectModel, leaving the layout to the OrientationChanged handler. A back-item change re-runs
 * the layout because whether back gear sits under the hair depends on the item.
 */
using System;
using Character.Constants;
using Character.Models;
using Isometric.IsoOrientation;
using Isometric.IsoOrientation.Interfaces;
using Isometric.IsoOrientation.Models;
using PlayerCreation.MetadataObject;
using UnityEngine;
using Utils.DepthSorters;
using WorldObject.Base;
using Zenject;

namespace Character.Controller
{
    public class CharacterIsoOrientationController : IIsoOrientationController
    {
        /// <summary>
        /// Horizontal and vertical shift in local units applied to the skeleton root, with the sign
        /// of X depending on facing.
        /// </summary>
        private const float CENTER_OFFSET = 0.2f;
        private readonly CharacterAppearanceModel appearanceModel;
        private readonly Transform boneBodyTransform;
        private readonly SortingGroupDepthSorter depthSorter;

        private readonly WorldObjectModel objectModel;
        private readonly IsoOrientationDef orientationDef;

        public CharacterIsoOrientationController(CharacterAppearanceModel appearanceModel, SortingGroupDepthSorter depthSorter,
            IsoOrientationDef orientationDef, GameObject gameObject, WorldObjectModel objectModel)
        {
            this.appearanceModel = appearanceModel;
            this.depthSorter = depthSorter;
            this.orientationDef = orientationDef;
            this.objectModel = objectModel;
            // The skeleton root is taken to be the first child of the given object.
            boneBodyTransform = gameObject.transform.GetChild(0);

            AddListener();
            ChangeOrientation(objectModel.Orientation);
        }

        public void Dispose()
        {
            ClearListener();
        }

        public void Rotate(bool clockwise)
        {
            // orientationDef supplies the neighbouring orientation in the chosen direction.
            var newOrientation = orientationDef.GetNextOrientation(objectModel.Orientation, clockwise);
            objectModel.Orientation = newOrientation;
        }

        public IsoOrientationType CurrentOrientation
        {
            get => objectModel.Orientation;
            set => objectModel.Orientation = value;
        }

        private void ClearListener()
        {
            objectModel.OrientationChanged -= OnIsoDirectionChange;

            appearanceModel.BackItemChangedEvent -= OnBackItemChangedEvent;
        }

        private void AddListener()
        {
            objectModel.OrientationChanged += OnIsoDirectionChange;

            appearanceModel.BackItemChangedEvent += OnBackItemChangedEvent;
        }

        private void OnBackItemChangedEvent(object sender, EventArgs e)
        {
            ChangeOrientation(objectModel.Orientation);
        }

        private void OnIsoDirectionChange(object sender, IsoOrientationType e)
        {
            ChangeOrientation(e);
        }

        private void ChangeOrientation(IsoOrientationType orientation)
        {
            // Stays null without a back item, so isUnderHairValue falls back to false and back
            // gear goes to the top in north orientations.
            bool? isUnderHair = null;

            if (appearanceModel.BackItem != null)
                isUnderHair = appearanceModel.BackItem.GetComponent<BackGearObject>().IsUnderHair;

            var isUnderHairValue = isUnderHair ?? false;

            switch (orientation)
            {
                // Orientations other than the four listed leave the transform and layer order
                // unchanged.
                default:
                    break;
                // NorthEast mirrors the root on X (scale -1,1,1) and shifts it to (0.2, 0.2, 0);
                // NorthWest keeps scale 1 and shifts it to (-0.2, 0.2, 0).
                case IsoOrientationType.NorthEast:
                    boneBodyTransform.localScale = new Vector3(-1, 1, 1);

                    // In north-facing poses the back gear is drawn either just under the hair or
                    // on top of everything, depending on the item.
                    if (isUnderHairValue)
                        depthSorter.MoveUnder(CharacterBodyParts.HAIR, CharacterBodyParts.BACK_GEAR);
                    else
                        depthSorter.MoveToTop(CharacterBodyParts.BACK_GEAR);

                    depthSorter.MoveToBottom(CharacterBodyParts.HEAD);

                    boneBodyTransform.localPosition = new Vector3(CENTER_OFFSET, CENTER_OFFSET, 0f);
                    break;
                case IsoOrientationType.NorthWest:
                    boneBodyTransform.localScale = new Vector3(1, 1, 1);

                    if (isUnderHairValue)
                        depthSorter.MoveUnder(CharacterBodyParts.HAIR, CharacterBodyParts.BACK_GEAR);
                    else
                        depthSorter.MoveToTop(CharacterBodyParts.BACK_GEAR);

                    depthSorter.MoveToBottom(CharacterBodyParts.HEAD);

                    boneBodyTransform.localPosition = new Vector3(-CENTER_OFFSET, CENTER_OFFSET, 0f);
                    break;
                // South-facing poses push the back gear to the bottom, and the head's MoveToBottom
                // comes after it in both south cases.
                case IsoOrientationType.SouthEast:
                    boneBodyTransform.localScale = new Vector3(1, 1, 1);

                    depthSorter.MoveToBottom(CharacterBodyParts.BACK_GEAR);
                    depthSorter.MoveToBottom(CharacterBodyParts.HEAD);

                    boneBodyTransform.localPosition = new Vector3(-CENTER_OFFSET, CENTER_OFFSET, 0f);
                    break;
                case IsoOrientationType.SouthWest:
                    // SouthWest mirrors like NorthEast and shifts to (0.2, 0.2, 0); SouthEast
                    // matches NorthWest.
                    boneBodyTransform.localScale = new Vector3(-1, 1, 1);

                    depthSorter.MoveToBottom(CharacterBodyParts.BACK_GEAR);
                    depthSorter.MoveToBottom(CharacterBodyParts.HEAD);
                    boneBodyTransform.localPosition = new Vector3(CENTER_OFFSET, CENTER_OFFSET, 0f);
                    break;
            }
        }
    }
}
