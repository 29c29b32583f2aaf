/*
 * Keeps a decoration's visuals in step with the orientation stored on its WorldObjectModel. The
 * constructor subscribes to the model's OrientationChanged event, builds an orientation behavior
 * from the factory and applies the current orientation without repositioning. Rotate and the
 * CurrentOrientation setter only write to the model. The flip is carried out by the event handler,
 * which maps each of the four directions to the matching behavior call. Dispose must be called to
 * detach from the model.
 */
using System;
using Isometric.IsoOrientation.Interfaces;
using Isometric.IsoOrientation.Models;
using Isometric.IsoOrientation.OrientationBehavior;
using UnityEngine;
using WorldObject.Base;
using Object = UnityEngine.Object;

namespace Isometric.IsoOrientation.Controllers
{
    /// <summary>
    /// Changes component on code and repositions simple (non-composite) visuals and its colliders.
    /// Useful as a Decoration component
    /// </summary>
    public class DecorationIsoOrientationController : IIsoOrientationController, IDisposable
    {
        private readonly IOrientationBehavior orientationBehavior;
        private readonly IsoOrientationDef orientationDef;
        private readonly WorldObjectModel worldObjectModel;

        public DecorationIsoOrientationController(OrientationBehaviorFactory behaviorFactory,
                                                  IsoOrientationDef orientationDef,
                                                  GameObject gameObject,
                                                  WorldObjectModel worldObjectModel)
        {
            this.worldObjectModel = worldObjectModel;
            this.orientationDef = orientationDef;
            this.worldObjectModel.OrientationChanged += OnOrientationChanged;
            
            orientationBehavior = behaviorFactory.Create(gameObject, orientationDef);
            
            // The initial pass passes reposition false, unlike later changes, which use the
            // default of true.
            ChangeOrientation(worldObjectModel.Orientation, false);
        }

        public IsoOrientationType CurrentOrientation
        {
            get => worldObjectModel.Orientation;
            set => worldObjectModel.Orientation = value;
        }

        /// <summary>
        /// The next value comes from the definition's loop of available orientations. For example,
        /// an object limited to SouthEast and SouthWest alternates between those two.
        /// </summary>
        public void Rotate(bool clockwise)
        {
            IsoOrientationType nextOrientation = orientationDef.GetNextOrientation(worldObjectModel.Orientation, clockwise);
            worldObjectModel.Orientation = nextOrientation;
        }

        private void OnOrientationChanged(object sender, IsoOrientationType e)
        {
            // The event argument is ignored; the model's current value is read instead.
            ChangeOrientation(worldObjectModel.Orientation);
        }

        private void ChangeOrientation(IsoOrientationType orientationType, bool reposition = true)
        {
            // With no behavior, orientation changes are still recorded on the model but nothing is
            // flipped.
            if(orientationBehavior == null)
                return;

            switch (orientationType)
            {
                case IsoOrientationType.NorthEast:
                    orientationBehavior.FlipNorthEast(reposition);
                    break;
                case IsoOrientationType.NorthWest:
                    orientationBehavior.FlipNorthWest(reposition);
                    break;
                case IsoOrientationType.SouthEast:
                    orientationBehavior.FlipSouthEast(reposition);
                    break;
                case IsoOrientationType.SouthWest:
                    orientationBehavior.FlipSouthWest(reposition);
                    break;
            }
        }

        public void Dispose()
        {
            worldObjectModel.OrientationChanged -= OnOrientationChanged;
        }
    }
}
