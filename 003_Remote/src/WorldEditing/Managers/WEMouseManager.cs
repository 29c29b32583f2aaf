/*
 * Turns left-button input and pointer events from world objects into world-edit actions. These are
 * selecting objects, cycling through stacked objects on repeated clicks, trashing objects in
 * bulldoze mode, and cancelling the selection on a short click away from it. Tick polls Unity
 * Input each frame for bulldoze drags, leaving bulldoze mode and click-away cancels.
 * PointerDownOnWorldObject and PointerUpOnWorldObject receive screen positions and instance ids
 * from outside. Both paths share objectsUnderMouse and objectIndex, and they read and write flags
 * on WEStateModel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using WorldEditing.Commands.ObjectControls;
using WorldEditing.Models;
using WorldObject;
using WorldObject.DecorationObject;
using Worlds.Interfaces;
using Zenject;

namespace WorldEditing.Managers
{
    public class WEMouseManager : ITickable
    {
        private readonly CancelObjectCommand.Factory cancelCommandFactory;
        private readonly WEStateModel stateModel;
        private readonly TrashObjectCommand.Factory trashCommandFactory;
        private readonly IWorld world;

        /// <summary>
        /// Set when a press lands on a bulldozable object in bulldoze mode. While it is true, Tick
        /// trashes objects under the held pointer and camera dragging stays off until release.
        /// </summary>
        private bool isBulldozingDrag;

        /// <summary>
        /// Screen position of the latest press. During a bulldoze drag it is also updated after
        /// each trash step, so the next step needs the pointer to move. On release it tells a click
        /// from a drag.
        /// </summary>
        private Vector2 lastClickPosition;

        /// <summary>
        /// Screen position of the last click that rebuilt the hit list. Clicks within 10 of it
        /// reuse the list and cycle through it.
        /// </summary>
        private Vector2 lastPointerUpPosition;
        private Camera mainCamera;


        /// <summary>
        /// Hit list from the latest rebuild, with the highest Position.z first.
        /// </summary>
        private IList<IWorldObject> objectsUnderMouse = new List<IWorldObject>();
        /// <summary>
        /// The entry that the next nearby click selects. IncreaseIndex wraps it back to zero past
        /// the end.
        /// </summary>
        private int objectIndex;


        private Vector2 pointerDownPosition;

        [Inject]
        public WEMouseManager(WEStateModel stateModel, IWorld world, CancelObjectCommand.Factory cancelCommandFactory, TrashObjectCommand.Factory trashCommandFactory)
        {
            this.stateModel = stateModel;
            this.world = world;
            this.cancelCommandFactory = cancelCommandFactory;
            this.trashCommandFactory = trashCommandFactory;
        }

        /// <summary>
        /// Caches Camera.main on first use. A destroyed camera compares equal to null under Unity's
        /// overloaded operator, so it is looked up again.
        /// </summary>
        private Camera MainCamera
        {
            get
            {
                if (mainCamera != null)
                {
                    return mainCamera;
                }

                mainCamera = Camera.main;

                return mainCamera;
            }
        }

        public void Tick()
        {
            if (isBulldozingDrag)
            {
                if (Input.GetMouseButton(0))
                {
                    // Trashing needs the pointer to have moved since the last press or trash step,
                    // so a pointer held still does not trash an object every frame.
                    if (lastClickPosition != new Vector2(Input.mousePosition.x, Input.mousePosition.y))
                    {
                        IWorldObject controller = GetBulldozedObjectController();

                        if (controller == null)
                        {
                            // When nothing under the pointer is bulldozable or can be found, the
                            // rest of Tick is skipped for this frame, including press and release
                            // handling.
                            return;
                        }

                        if (controller.IsBulldozing)
                        {
                            trashCommandFactory.Create(controller)
                                .Execute()
                                .Catch(Debug.LogException);
                        }

                        lastClickPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                    }
                }
            }


            if (Input.GetMouseButtonDown(0))
            {
                if (stateModel.IsBulldozing)
                {
                    // A press that finds no objects leaves bulldoze mode. This includes every
                    // press while CanInteractWithObjects is false, since the hit list is then
                    // empty.
                    if (GetObjectsUnderClick().Count == 0)
                    {
                        stateModel.IsBulldozing = false;
                    }
                }


                lastClickPosition = Input.mousePosition;
            }

            // Everything below runs only on the frame the button is released.
            if (!Input.GetMouseButtonUp(0))
            {
                return;
            }

            if (isBulldozingDrag)
            {
                // A release ends the bulldoze drag and gives camera dragging back before the
                // click-away checks are made.
                isBulldozingDrag = false;
                stateModel.IsCameraDraggable = true;
            }

            if (!stateModel.IsCameraDraggable)
            {
                return;
            }

            if (stateModel.SelectedObject == null)
            {
                return;
            }

            if (EventSystem.current.IsPointerOverGameObject())
            {
                return;
            }

            // A changed state on a saved or already dragged selection blocks the click-away
            // cancel.
            if (stateModel.HasStateChanged && (stateModel.SelectedObject.IsSaved || stateModel.HasBeenDragged))
            {
                return;
            }

            Vector2 mouseUpPosition = Input.mousePosition;
            // The radius is the larger size axis plus 2, with a floor of 10. A 3x12 object gives
            // 14, and a 4x5 object gives 7, which is raised to 10.
            float clickDistance = stateModel.SelectedObject.Size.x > stateModel.SelectedObject.Size.y ? stateModel.SelectedObject.Size.x + 2f : stateModel.SelectedObject.Size.y + 2f;

            if (clickDistance < 10)
            {
                clickDistance = 10;
            }

            Vector2 objectDistance = MainCamera.ScreenToWorldPoint(mouseUpPosition) - stateModel.SelectedObject.Transform.position;

            // The distance is |dx|+|dy| in world units from the object's transform. A release
            // inside the radius is not a click away.
            if (Mathf.Abs(objectDistance.x) + Mathf.Abs(objectDistance.y) < clickDistance)
            {
                return;
            }

            // The same sum, now in screen pixels between press and release. A move of more than 10
            // is a drag, not a click.
            objectDistance = mouseUpPosition - lastClickPosition;

            if (Mathf.Abs(objectDistance.x) + Mathf.Abs(objectDistance.y) > 10)
            {
                return;
            }

            // The cancel runs only when no 2D collider lies at the release point, so a release
            // over any collider never cancels the selection here.
            if (Physics2D.OverlapPoint(MainCamera.ScreenToWorldPoint(mouseUpPosition)) == null)
            {
                cancelCommandFactory.Create(stateModel.SelectedObject)
                    .Execute();
            }
        }

        /// <summary>
        /// Raised when a press lands on an object while the state model reports a drag. That press
        /// is otherwise ignored.
        /// </summary>
        public event EventHandler DraggedObjectClickEvent;

        public void PointerDownOnWorldObject(Vector2 position, Guid clickedInstanceID)
        {
            if (stateModel.HasBeenDragged)
            {
                DraggedObjectClickEvent?.Invoke(this, EventArgs.Empty);
                return;
            }

            if (stateModel.IsBulldozing)
            {
                // The object is looked up by instance id in the active sub-world.
                var clickedObject = world.ActiveSubWorld.WorldObjects[clickedInstanceID];

                // Returns the first bulldozable object under the pointer, or the clicked object
                // when none is. It also rebuilds objectsUnderMouse and moves objectIndex.
                if (GetBulldozedObjectController(clickedObject).IsBulldozing)
                {
                    isBulldozingDrag = true;
                    stateModel.IsCameraDraggable = false;
                }
            }

            // Saved for PointerUpOnWorldObject's test of whether the press and release form a
            // click.
            pointerDownPosition = position;
        }

        public void PointerUpOnWorldObject(Vector2 position, Guid clickedInstanceID)
        {
            if (stateModel.HasBeenDragged)
            {
                return;
            }

            // The current selection is used when the ids match. Otherwise the object is looked up
            // in the active sub-world.
            IWorldObject clickedObject = stateModel.SelectedObject?.InstanceId == clickedInstanceID ?
                stateModel.SelectedObject : world.ActiveSubWorld.WorldObjects[clickedInstanceID];

            Vector2 objectDistance = pointerDownPosition - position;

            // A press-to-release move of 10 or more, counted as |dx|+|dy|, is a drag and ends
            // handling.
            if (Mathf.Abs(objectDistance.x) + Mathf.Abs(objectDistance.y) >= 10)
            {
                return;
            }

            objectDistance = lastPointerUpPosition - position;

            // A click 10 or more away from the last one rebuilds the hit list and restarts
            // cycling. A nearby click reuses the list, so repeated clicks step through stacked
            // objects.
            if (Mathf.Abs(objectDistance.x) + Mathf.Abs(objectDistance.y) >= 10)
            {
                objectsUnderMouse = GetObjectsUnderClick();
                lastPointerUpPosition = position;
                objectIndex = 0;
                // If the top entry is already selected, cycling starts past it. With three hits
                // and hit 0 selected, the next selection is hit 1.
                if (objectsUnderMouse.Count > 0 && stateModel.SelectedObject == objectsUnderMouse[0])
                {
                    IncreaseIndex();
                }
            }

            switch (objectsUnderMouse.Count)
            {
                case 0:
                {
                    return;
                }
                case 1:
                {
                    // The bulldoze check and the trash use clickedObject. The non-bulldoze branch
                    // selects the single hit from the list.
                    if (stateModel.IsBulldozing && clickedObject.IsBulldozing)
                    {
                        this.trashCommandFactory.Create(clickedObject).Execute()
                            .Catch(Debug.LogException);
                    }
                    else
                    {
                        stateModel.SelectedObject = objectsUnderMouse[0];

                        if (stateModel.IsBulldozing)
                        {
                            stateModel.IsBulldozing = false;
                        }
                    }

                    return;
                }
                default:
                {
                    // With no selection, every entry except the last is scanned in order. The
                    // first bulldozable one is trashed, or the last dragged object is selected
                    // again, and objectIndex points at that entry.
                    if (stateModel.SelectedObject == null)
                    {
                        for (var i = 0; i < objectsUnderMouse.Count - 1; i++)
                        {
                            if (objectsUnderMouse[i].IsBulldozing)
                            {
                                trashCommandFactory.Create(objectsUnderMouse[i]).Execute().Catch(Debug.LogException);
                                objectIndex = i;
                                return;
                            }

                            if (objectsUnderMouse[i] == stateModel.LastDraggedObjectController)
                            {
                                stateModel.SelectedObject = objectsUnderMouse[i];
                                stateModel.LastDraggedObjectController = null;
                                objectIndex = i;
                                return;
                            }
                        }
                    }

                    if (stateModel.IsBulldozing)
                    {
                        stateModel.IsBulldozing = false;
                    }

                    stateModel.LastDraggedObjectController = null;

                    // An index left from a longer list is wrapped back to zero. IncreaseIndex
                    // moves it past the end and resets it.
                    if (objectIndex >= objectsUnderMouse.Count)
                    {
                        IncreaseIndex();
                    }

                    // Selects the current entry and advances the index with wrap-around. With 3
                    // hits and index 2, entry 2 is selected and the index becomes 0.
                    if (objectsUnderMouse.Count > objectIndex)
                    {
                        stateModel.SelectedObject = objectsUnderMouse[objectIndex];
                        IncreaseIndex();
                    }
                    return;
                }
            }
        }

        private IList<IWorldObject> GetObjectsUnderClick()
        {
            // Reads the live Input.mousePosition, not a position passed in by the caller.
            var clickPosition = (Vector2)MainCamera.ScreenToWorldPoint(Input.mousePosition);
            // At most 10 colliders are read per query, so any further overlaps at the point are
            // dropped.
            var colliders = new Collider2D[10];
            var result = new List<IWorldObject>();

            if (!stateModel.CanInteractWithObjects)
            {
                return result;
            }

            int colliderCount = Physics2D.OverlapPointNonAlloc(clickPosition, colliders);

            for (var i = 0; i < colliderCount; i++)
            {
                // Several colliders of one object give it only one entry. Hits whose IsoMetadata
                // has no world object are skipped.
                IWorldObject worldObject = colliders[i].GetComponent<IsoMetadata>().WorldObject;

                if (!result.Contains(worldObject) && worldObject != null)
                {
                    result.Add(worldObject);
                }
            }

            // Sorting by negated z puts the highest-z object first, which is the first one cycled.
            return result.OrderBy(x => -x.Position.z).ToList();
        }


        /// <summary>
        /// Rebuilds the hit list and returns the first bulldozable entry, setting objectIndex to
        /// it. If none is bulldozable, it returns the argument unchanged (null by default) and
        /// leaves objectIndex as it was.
        /// </summary>
        private IWorldObject GetBulldozedObjectController(IWorldObject controller = null)
        {
            objectsUnderMouse = GetObjectsUnderClick();

            for (var i = 0; i < objectsUnderMouse.Count; i++)
            {
                if (objectsUnderMouse[i].IsBulldozing)
                {
                    controller = objectsUnderMouse[i];
                    objectIndex = i;
                    break;
                }
            }

            return controller;
        }

        private void IncreaseIndex()
        {
            objectIndex++;
            if (objectsUnderMouse.Count - 1 < objectIndex)
            {
                objectIndex = 0;
            }
        }

        private float Distance(IWorldObject objectController, Vector2 mousePosition)
        {
            if (!(objectController is IDecorationObject))
            {
                return 0;
            }

            Vector3 position = objectController.Transform.position;

            return Vector2.Distance(new Vector2(position.x, position.y + (objectController.Transform).GetComponentInChildren<Collider2D>().bounds.max.y / 2), mousePosition);
        }
    }
}
