/*
 * Shared mutable play-mode state that several managers read and change: a pause flag, camera-drag
 * and object-interaction flags, and a queue of trigger results waiting to run. Paused raises its
 * event only when the value really changes. IsCameraDraggable raises its event before storing the
 * new value. CanInteractWithObjects raises its event on every assignment, even an unchanged one.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Newtonsoft.Json;
using SceneObjectManagement;
using TriggerSystem.Results;
using UnityEngine;
using Utils;
using WorldObject;

namespace PlayMode
{   
    public class PlayModeStateModel : IStateModel
    {
        public event EventHandler<bool> PausedChangedEvent;
        public event EventHandler<bool> CameraDraggableChangedEvent;
        
        /// <summary>
        /// Results queued here are run in ExecutionOrder and then cleared by
        /// PlayModeTriggerManager.
        /// </summary>
        public readonly LinkedList<IResult> LineUpResults = new LinkedList<IResult>();
        
        private bool canInteractWithObjects = true;
        private bool isCameraDraggable = true;
        
        private bool paused;

        public bool Paused
        {
            get { return paused;}
            set
            {
                if (paused == value)
                {
                    return;
                }

                paused = value;
                PausedChangedEvent?.Invoke(this, paused);
            }
        }
        
        public bool IsCameraDraggable
        {
            get { return isCameraDraggable;}
            set
            {
                // The event fires before the field is assigned, so a handler that reads
                // IsCameraDraggable still sees the old value.
                if (isCameraDraggable != value)
                {
                    CameraDraggableChangedEvent?.Invoke(this, value);
                }

                isCameraDraggable = value;
            }
        }

        public bool IsJumpingIsland { get; set; }

        public bool CanInteractWithObjects
        {
            get { return canInteractWithObjects; }
            set
            {
                // No equality check here, so assigning the same value still notifies listeners.
                canInteractWithObjects = value;
                CanInteractWithObjectsChangedEvent?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler CanInteractWithObjectsChangedEvent;
    }
}
