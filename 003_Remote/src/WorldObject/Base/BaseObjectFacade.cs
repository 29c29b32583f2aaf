/*
 * Plain C# wrapper that gives outside code one handle on a placed world object. Identity,
 * position, orientation and prefab id are read from and written to its WorldObjectModel, size
 * comes from the IsoObject, and edit commands go to its ObjectController. Each command method
 * throws NotImplementedException with the play-mode message when no controller was supplied. The
 * positioned event is wired straight through to the controller's event rather than stored here.
 */
using System;
using Isometric.IsoOrientation;
using UnityEngine;
using IsoTools;
using WorldEditing;

namespace WorldObject.Base
{
    public abstract class BaseObjectFacade
    {
        /// <summary>
        /// Protected so subclasses can reach the wrapped GameObject; Transform reads from it.
        /// </summary>
        protected readonly GameObject GameOb;
        protected const string PLAY_MODE_ERROR_MESSAGE = "This function is not implemented in play mode";
        private readonly ObjectController objectController;
        private readonly WorldObjectModel worldObjectModel;
        
        /// <summary>
        /// Writes go straight to the model; nothing here turns the visuals.
        /// </summary>
        public IsoOrientationType Orientation
        {
            get => worldObjectModel.Orientation;
            set => worldObjectModel.Orientation = value;
        }

        public Guid InstanceId => worldObjectModel.InstanceId;

        public Vector3 Position
        {
            get => worldObjectModel.Position;
            set => worldObjectModel.Position = value;
        }

        public Vector2 Size => IsoObject.sizeXY;

        public int PrefabId => worldObjectModel.PrefabId;

        public IsoObject IsoObject { get; }

        public Transform Transform => GameOb.transform;
        
        /// <summary>
        /// Add and remove forward to ObjectController.PlaceAfterUserCreationEvent, so subscribers
        /// get the model position each time PlaceAfterUserCreation runs; both accessors need a
        /// controller to be present.
        /// </summary>
        public event EventHandler<Vector3> ObjectPositionedEvent
        {
            add => objectController.PlaceAfterUserCreationEvent += value;
            remove => objectController.PlaceAfterUserCreationEvent -= value;
        }

        protected BaseObjectFacade(WorldObjectModel worldObjectModel, GameObject gameObject, IsoObject isoObject,
            ObjectController objectController)
        {
            this.worldObjectModel = worldObjectModel;
            GameOb = gameObject;
            IsoObject = isoObject;
            this.objectController = objectController;
        }

        /// <summary>
        /// Virtual, unlike the other commands, so subclasses can extend selection.
        /// </summary>
        public virtual void Select()
        {
            if (objectController == null)
            {
                throw new NotImplementedException(PLAY_MODE_ERROR_MESSAGE);
            }
            
            objectController.Select();
        }

        public void Rotate()
        {
            if (objectController == null)
            {
                throw new NotImplementedException(PLAY_MODE_ERROR_MESSAGE);
            }
            
            objectController.Rotate();
        }
        
        /// <summary>
        /// Returns the controller's answer: true when the position is valid or an interaction
        /// confirmed it.
        /// </summary>
        public bool TryConfirmPosition()
        {
            if (objectController == null)
            {
                throw new NotImplementedException(PLAY_MODE_ERROR_MESSAGE);
            }
            
            return objectController.TryConfirmPosition();
        }

        public void Cancel()
        {
            if (objectController == null)
            {
                throw new NotImplementedException(PLAY_MODE_ERROR_MESSAGE);
            }
            
            objectController.Cancel();
        }

        public void Trash()
        {
            if (objectController == null)
            {
                throw new NotImplementedException(PLAY_MODE_ERROR_MESSAGE);
            }
            
            objectController.Trash();            
        }

        /// <summary>
        /// Calls PlaceAfterCreation, which moves the object to the screen centre, rounds it to
        /// whole iso cells, plays the scale-in unless skipped and raises the positioned event.
        /// </summary>
        public void HighlightObject()
        {
            if (objectController == null)
            {
                throw new NotImplementedException(PLAY_MODE_ERROR_MESSAGE);
            }
            
            objectController.PlaceAfterCreation();
        }

        public void StopCloseDrag()
        {
            if (objectController == null)
            {
                throw new NotImplementedException(PLAY_MODE_ERROR_MESSAGE);
            }
            
            objectController.StopCloseDrag();
        }

        public void StartCloseDrag()
        {
            if (objectController == null)
            {
                throw new NotImplementedException(PLAY_MODE_ERROR_MESSAGE);
            }
            
            objectController.StartCloseDrag();
        }

        public void EnableBulldozing()
        {
            if (objectController == null)
            {
                throw new NotImplementedException(PLAY_MODE_ERROR_MESSAGE);
            }
            
            objectController.EnableBulldozing();
        }

        public void PlacedByUser()
        {
            if (objectController == null)
            {
                throw new NotImplementedException(PLAY_MODE_ERROR_MESSAGE);
            }
            
            objectController.PlacedByUser();
        }

        public bool IsBulldozing => objectController.IsBulldozing;
    }
}
