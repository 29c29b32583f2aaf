/*
 * Per-object controller for world editing that turns pointer input and editor state changes into
 * calls on the object's list of edit interactions. Pointer presses go to the mouse manager with
 * the object's instance id. The selection, bulldozing and state-changed events from the shared
 * state model drive Select, Deselect, collider toggling and bulldoze stop. Most edit commands
 * first clear any highlight by fixing the iso transform, then forward the call to every
 * interaction in list order. A selection made before Start is held until Start, and the
 * orientation seen at selection is kept so Cancel can restore it.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Isometric;
using Isometric.IsoOrientation;
using Isometric.IsoOrientation.Interfaces;
using IsoTools;
using Lights;
using UnityEngine;
using UnityEngine.EventSystems;
using Utils;
using WorldEditing.Behavior.Dragging;
using WorldEditing.Interactions;
using WorldEditing.Managers;
using WorldEditing.Models;
using WorldEditing.UIElements.TopPanel;
using WorldObject;
using WorldObject.Base;
using Zenject;

namespace WorldEditing
{
    /// <summary>
    /// Derives from the same base class as its interactions, so each override acts as a composite
    /// that fans one call out to all of them.
    /// </summary>
    public class ObjectController :
        BaseWorldEditInteraction, IPointerUpHandler, IPointerDownHandler
    {
        private AutoSaveManager autoSaveManager;

        private BaseWorldObjectData baseWorldObjectData;

        private Collider2D collider2d;
        private bool hasStarted;
        /// <summary>
        /// Orientation captured at Start and on each Select; Cancel writes it back.
        /// </summary>
        private IsoOrientationType initialOrientation;

        /// <summary>
        /// Injected list that AddInteraction and RemoveInteraction change; every forwarding method
        /// walks it in order.
        /// </summary>
        private List<BaseWorldEditInteraction> interactionList;

        private IsoObject isoObject;

        private IIsoOrientationController isoOrientationController;
        private IIsoOrientationDef isoOrientationDef;

        private IsoWorldManager isoWorldManager;

        private ILightable lightable;

        private WEMouseManager mouseManager;

        private IPositionValidator positionValidator;
        /// <summary>
        /// Set when Select is called before Start has run, so that Start can replay the selection.
        /// </summary>
        private bool selectOnStart;

        private WEObjectModel weObjectModel;

        private WEStateModel weStateModel;
        private WordCountController wordCountController;

        private WorldObjectModel worldObjectModel;


        /// <summary>
        /// Zenject calls this before Start and it subscribes to the state model at once, so events
        /// can arrive before the object has started; lightable is optional and stays null for
        /// objects without lights.
        /// </summary>
        [Inject]
        public void Construct(WEMouseManager weMouseManager, WEStateModel weStateModel, WorldObjectModel worldObjectModel,
            IPositionValidator positionValidator, AutoSaveManager autoSaveManager,
            List<BaseWorldEditInteraction> interactionList, WordCountController wordCountController,
            IsoWorldManager isoWorldManager, IsoObject isoObject, WEObjectModel weObjectModel,
            BaseWorldObjectData baseWorldObjectData, IIsoOrientationDef isoOrientationDef, Collider2D collider2d,
            IIsoOrientationController isoOrientationController, ILightable lightable = null)
        {
            mouseManager = weMouseManager;
            this.weStateModel = weStateModel;
            this.positionValidator = positionValidator;
            this.weObjectModel = weObjectModel;
            this.autoSaveManager = autoSaveManager;
            this.wordCountController = wordCountController;
            this.isoWorldManager = isoWorldManager;
            this.isoObject = isoObject;
            this.baseWorldObjectData = baseWorldObjectData;
            this.isoOrientationDef = isoOrientationDef;
            this.isoOrientationController = isoOrientationController;
            this.worldObjectModel = worldObjectModel;
            this.interactionList = interactionList;
            this.lightable = lightable;
            AddEvents();
            this.collider2d = collider2d;
        }

        /// <summary>
        /// True only between EnableBulldozing and the next bulldozing-stop event.
        /// </summary>
        public bool IsBulldozing { get; private set; }

        public void OnPointerDown(PointerEventData eventData)
        {
            // Both pointer handlers pass the screen position and this object's instance id, so the
            // mouse manager can tell which object was pressed and released.
            mouseManager.PointerDownOnWorldObject(eventData.position, worldObjectModel.InstanceId);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            mouseManager.PointerUpOnWorldObject(eventData.position, worldObjectModel.InstanceId);
        }

        public void AddInteraction(BaseWorldEditInteraction interaction)
        {
            // Skips duplicates, so an interaction is never forwarded the same call twice.
            if (!interactionList.Contains(interaction))
            {
                interactionList.Add(interaction);
            }
        }

        public void RemoveInteraction(BaseWorldEditInteraction interaction)
        {
            if (interactionList.Contains(interaction))
            {
                interactionList.Remove(interaction);
            }
        }

        private void Start()
        {
            hasStarted = true;
            // A Select that came in before Start was recorded in selectOnStart; replaying it here
            // also marks the editor state as changed.
            if (selectOnStart)
            {
                weStateModel.HasStateChanged = true;
                Select();
            }

            // The orientation is recorded for Cancel even when nothing was selected.
            initialOrientation = isoOrientationController.CurrentOrientation;
        }

        private void OnDestroy()
        {
            // Unsubscribes from the shared state model so its events stop calling into this
            // destroyed object.
            RemoveEvents();
        }

        private void AddEvents()
        {
            weStateModel.SelectedObjectChangedEvent += OnSelectedObjectChange;
            weStateModel.BulldozingStopEvent += OnBulldozingStop;
            weStateModel.StateChangedEvent += OnStateChanged;
        }

        private void RemoveEvents()
        {
            weStateModel.SelectedObjectChangedEvent -= OnSelectedObjectChange;
            weStateModel.BulldozingStopEvent -= OnBulldozingStop;
            weStateModel.StateChangedEvent -= OnStateChanged;
        }

        private void OnStateChanged(object sender, EventArgs e)
        {
            // While the editor state is flagged as changed, every object except the selected one
            // disables its collider, so only the selected object keeps an active one; clearing the
            // flag enables them all again. The collider may be null, so each branch checks it.
            if (weStateModel.HasStateChanged)
            {
                if ((weStateModel.SelectedObject?.InstanceId
                     ?? Guid.Empty) != worldObjectModel.InstanceId)
                {
                    if (collider2d != null)
                    {
                        collider2d.enabled = false;
                    }
                }
            }
            else
            {
                if (collider2d != null)
                {
                    collider2d.enabled = true;
                }
            }
        }

        public override void BulldozeStart()
        {
            foreach (var interaction in interactionList)
            {
                interaction.BulldozeStart();
            }
        }

        public override void BulldozeStop()
        {
            foreach (var interaction in interactionList)
            {
                interaction.BulldozeStop();
            }
        }


        /// <summary>
        /// Forwards the start to the interactions before raising the flag; the flag lets
        /// OnBulldozingStop stop only objects that were started.
        /// </summary>
        public void EnableBulldozing()
        {
            BulldozeStart();
            IsBulldozing = true;
        }

        private void OnBulldozingStop(object sender, EventArgs e)
        {
            // Objects that never entered bulldozing ignore the broadcast stop event.
            if (IsBulldozing)
            {
                IsBulldozing = false;
                BulldozeStop();
            }
        }

        private void OnSelectedObjectChange(object sender, EventArgs e)
        {
            // When the selection is cleared, every object that hears the event snaps its transform
            // back through FixTransform.
            if (weStateModel.SelectedObject == null)
            {
                isoObject.FixTransform();
            }

            // The checks run in order: deselect first if the selection moved away from this
            // object, then select if this object is the new selection. An object that is already
            // selected and stays selected is passed to Select again.
            if (weObjectModel.IsSelected)
            {
                if ((weStateModel.SelectedObject?.InstanceId
                     ?? Guid.Empty) != worldObjectModel.InstanceId)
                {
                    Deselect();
                }
            }

            if ((weStateModel.SelectedObject?.InstanceId
                 ?? Guid.Empty) == worldObjectModel.InstanceId)
            {
                Select();
            }
        }


        public override void Rotate()
        {
            // The orientation controller rotates first, so the interactions see the new
            // orientation when they handle Rotate.
            InteractionByUser();
            isoOrientationController.Rotate(true);
            foreach (var interaction in interactionList)
            {
                interaction.Rotate();
            }
        }

        public override void Duplicate()
        {
            InteractionByUser();
            foreach (var interaction in interactionList)
            {
                interaction.Duplicate();
            }
        }

        public override void Trash()
        {
            // Teardown runs in this order: the interactions trash, the lights go off, the events
            // are removed and the word count refreshes. Only then are the selection and the state
            // flag cleared, so any event those two setters raise no longer reaches this object.
            foreach (var interaction in interactionList)
            {
                interaction.Trash();
            }
            lightable?.TurnLightsOff();
            RemoveEvents();
            wordCountController.UpdateWordCount();
            weStateModel.SelectedObject = null;
            weStateModel.HasStateChanged = false;

            // Unity delays the actual destruction until the end of the frame, after all of the
            // steps above.
            Destroy(gameObject);
        }


        public override void StartCloseDrag()
        {
            InteractionByUser();
            foreach (var interaction in interactionList)
            {
                interaction.StartCloseDrag();
            }
        }

        public override void StopCloseDrag()
        {
            InteractionByUser();
            foreach (var interaction in interactionList)
            {
                interaction.StopCloseDrag();
            }
        }

        public override bool TryConfirmPosition()
        {
            InteractionByUser();

            // Every non-null interaction is asked, with no early exit, so each one gets its chance
            // to confirm; result becomes true if any of them did.
            var result = false;

            foreach (var interaction in interactionList)
            {
                if (interaction == null)
                {
                    continue;
                }
                
                if (interaction.TryConfirmPosition())
                {
                    result = true;
                }
            }

            // Placement fails only when the validator rejects the position and no interaction
            // confirmed it; an invalid position with one interaction returning true still counts
            // as confirmed.
            if (!positionValidator.IsValidPosition() && !result)
            {
                return false;
            }

            // Confirmed is set after this block, so UserPlacesObjectFirstTime reaches the
            // interactions only on the first successful confirmation.
            if (!weObjectModel.Confirmed)
            {
                foreach (var interaction in interactionList)
                {
                    interaction.UserPlacesObjectFirstTime();
                }
            }

            weObjectModel.Confirmed = true;
            return true;
        }

        public override void PlacedByUser()
        {
            foreach (var interaction in interactionList)
            {
                interaction.PlacedByUser();
            }
        }

        private void InteractionByUser()
        {
            UnHighlightObject();
        }

        public event EventHandler<Vector3> PlaceAfterUserCreationEvent;

        /// <summary>
        /// Raises the event with the model's current position; BaseObjectFacade exposes it as
        /// ObjectPositionedEvent.
        /// </summary>
        public void PlaceAfterUserCreation()
        {
            PlaceAfterUserCreationEvent?.Invoke(this, worldObjectModel.Position);
        }

        public void PlaceAfterCreation()
        {
            // Drops the object at the screen centre. The centre is turned into world space, moved
            // down by half the collider height for this object type, turned into iso coordinates
            // and rounded to whole cells.
            var buildingType = baseWorldObjectData.ObjectType;
            var colliderHeight = isoObject.GetComponent<Collider2D>().GetColliderHeight(buildingType) / 2;
            var newPosition = (Vector2) Camera.main.ScreenToWorldPoint(
                new Vector2(Screen.width / 2, Screen.height / 2))
                                        - new Vector2(0, colliderHeight);

            var isoPosition = (Vector2)isoWorldManager.World.ScreenToIso(newPosition);
            
            // Mathf.Round sends halves to the even integer, so iso (3.5, 4.5) becomes (4, 4) and
            // (2.3, 6.7) becomes (2, 7).
            worldObjectModel.Position = new Vector2
            (
                Mathf.Round(isoPosition.x),
                Mathf.Round(isoPosition.y)
            );
            // Composite objects and NPCs are positioned without the scale-in tween.
            if (isoOrientationDef.IsCompositeObject || buildingType == WorldObjectType.Npc)
            {
                PlaceAfterUserCreation();
                return;
            }

            var child = transform.GetChild(0);
            // Keeps the sign of the child's x scale, so a flipped child stays flipped while it
            // grows from 0.001 to full size with an overshoot, over 0.5 s after a 0.1 s delay.
            var modifier = child.localScale.x < 0 ? -1 : 1;
            child.localScale = new Vector3(0.001f * modifier, 0.001f, 1f);
            child.DOScale(new Vector3(modifier, 1, 1), 0.5f).SetEase(Ease.OutBack).SetDelay(0.1f);
            PlaceAfterUserCreation();
        }

        private void UnHighlightObject()
        {
            isoObject.FixTransform();
        }

        public override void Deselect()
        {
            // An unconfirmed object is cancelled rather than deselected, and the autosave pause is
            // left as it is.
            if (!weObjectModel.Confirmed)
            {
                Cancel();
                return;
            }

            autoSaveManager.Unpause();
            foreach (var interaction in interactionList)
            {
                interaction.Deselect();
            }
        }

        public override void Select()
        {
            // The orientation is recorded even when selection is put off, so Cancel restores the
            // state from the moment of selection.
            if (isoOrientationController != null)
            {
                initialOrientation = isoOrientationController.CurrentOrientation;
            }

            if (hasStarted)
            {
                // Autosave stays paused while the object is selected; Deselect on a confirmed
                // object unpauses it.
                autoSaveManager.Pause();
                foreach (var interaction in interactionList)
                {
                    interaction.Select();
                }
            }
            else
            {
                selectOnStart = true;
            }
        }

        public override void Cancel()
        {
            if (isoOrientationController != null)
            {
                // Restores the orientation recorded by the last Select or by Start, before the
                // interactions undo their own changes.
                isoOrientationController.CurrentOrientation = initialOrientation;
            }

            foreach (var interaction in interactionList)
            {
                interaction.Cancel();
            }
        }

        public override void MarkPlaceable()
        {
            // Only the object that is currently selected passes placeability marks on; every other
            // object ignores the call.
            if ((weStateModel.SelectedObject?.InstanceId ?? Guid.Empty) != worldObjectModel.InstanceId)
            {
                return;
            }

            foreach (var interaction in interactionList)
            {
                interaction.MarkPlaceable();
            }
        }

        public override void MarkUnplaceable()
        {
            if ((weStateModel.SelectedObject?.InstanceId ?? Guid.Empty) != worldObjectModel.InstanceId)
            {
                return;
            }

            foreach (var interaction in interactionList)
            {
                interaction.MarkUnplaceable();
            }
        }
    }
}
