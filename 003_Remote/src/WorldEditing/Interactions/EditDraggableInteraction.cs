/*
 * Moves a selected world object by mouse in edit mode and keeps the camera following it. Pointer
 * down records the mouse tile and screen position. Each Update promotes a press into a close drag
 * once the pointer travels more than 10 pixels, then sets the model position from the tile delta
 * and pans the camera near screen edges. The flags IsCloseDragging and IsCameraDraggable live on
 * the shared WEStateModel. Stopping defers AttemptStopDragging to the end of the frame.
 */
using System.Collections;
using Com.LuisPedroFonseca.ProCamera2D;
using Isometric;
using IsoTools;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using Utils;
using WorldEditing.Behavior.Dragging;
using WorldEditing.Models;
using WorldObject.Base;
using Zenject;

namespace WorldEditing.Interactions
{
	public class EditDraggableInteraction : BaseWorldEditInteraction, IPointerDownHandler, IPointerUpHandler
    {
        /// <summary>
        /// Margins are screen pixels from each edge. Movements are added to the camera target's
        /// position on each frame the object moved inside a margin.
        /// </summary>
        const float DRAG_CAM_MARGIN_X = 180f;
        const float DRAG_CAM_MARGIN_Y = 110f;
        const float DRAG_CAM_MOVEMENT_X = 1f;
        const float DRAG_CAM_MOVEMENT_Y = 0.5f;

        /// <summary>
        /// Cached by GetInitialState and used for the on-screen test. Null until that first runs.
        /// </summary>
        private Collider2D coll;

        /// <summary>
        /// Mouse tile at pointer down; the drag delta is measured from it.
        /// </summary>
        private Vector2 dragOriginMousePosition;
        /// <summary>
        /// Model position captured when a close drag starts; the delta is applied to it.
        /// </summary>
        private Vector2 dragOriginObjectPosition;
        private bool isMouseDown;
        private IsoObject isoObject;

        private IsoWorldManager isoWorldManager;
        private Vector3 lastPos;
        private WorldObjectModel model;
        /// <summary>
        /// Holds Input.mousePosition, so it is in screen pixels and feeds the 10-pixel threshold.
        /// </summary>
        private Vector2 originMouseWorldPosition;

        /// <summary>
        /// A close drag counts for this object only while it is the selected one.
        /// </summary>
        private bool IsBeingCloseDragged => stateModel.IsCloseDragging && weObjectModel.IsSelected;
        private WEStateModel stateModel;
        private ValidateDragPosition validateDrag;
        private WEObjectModel weObjectModel;

        [Inject]
        public void Construct(ValidateDragPosition validateDrag, 
                              IsoWorldManager isoWorldManager,
                              WEStateModel stateModel, 
                              WorldObjectModel model, 
                              IsoObject isoObject,
                              WEObjectModel weObjectModel)
        {
            this.validateDrag = validateDrag;
            this.isoWorldManager = isoWorldManager;
            this.stateModel = stateModel;
            this.model = model;
            this.isoObject = isoObject;
            this.weObjectModel = weObjectModel;
        }

        /// <summary>
        /// Position captured on Select that Cancel restores.
        /// </summary>
        public Vector3 OriginObjectPosition { get; private set; }

        public void OnPointerDown(PointerEventData eventData)
        {
            isMouseDown = true;
            if (!weObjectModel.IsSelected)
            {
                return;
            }

            stateModel.IsCameraDraggable = false;
            dragOriginMousePosition = isoWorldManager.World.MouseIsoTilePosition();
            // The screen origin is kept during an ongoing close drag, so the threshold is measured
            // from the first press.
            if (!stateModel.IsCloseDragging)
            {
                originMouseWorldPosition = Input.mousePosition;
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            isMouseDown = false;

            if (!weObjectModel.IsSelected)
            {
                return;
            }

            // Releasing the pointer ends the close drag of whichever object the state model has
            // selected.
            stateModel.SelectedObject.StopCloseDrag();
        }

        private void Update()
        {
            if (!weObjectModel.IsSelected)
            {
                return;
            }

            // Validation runs only on frames where the transform actually moved.
            bool hasMoved = lastPos != transform.position;
            lastPos = transform.position;
            if (hasMoved)
            {
                validateDrag.CheckPos();
            }

            if (!IsBeingCloseDragged)
            {
                if (stateModel.HasStateChanged)
                {
                    // After a state change, an object whose collider bounds lie outside the main
                    // camera frustum snaps to the mouse tile. If no collider is cached yet, the
                    // initial state is captured instead.
                    if (coll != null)
                    {
                        if (!GeometryUtility.TestPlanesAABB(GeometryUtility.CalculateFrustumPlanes(Camera.main),
                            coll.bounds))
                        {
                            model.Position = isoWorldManager.World.MouseIsoTilePosition();
                        }
                    }
                    else
                    {
                        GetInitialState();
                    }
                }

                if (!isMouseDown || stateModel.IsCloseDragging)
                {
                    return;
                }

                // Uses a Manhattan distance. Moving 6 px right and 5 px down gives 11 and starts a
                // close drag, while 5 and 5 gives exactly 10 and does not.
                Vector2 movementThreshold = (Vector2)Input.mousePosition - originMouseWorldPosition;
                if (Mathf.Abs(movementThreshold.x) + Mathf.Abs(movementThreshold.y) > 10f)
                {
                    stateModel.SelectedObject.StartCloseDrag();
                }
            }
            else
            {
                if (hasMoved) // Only if we have moved positin
                {
                    // The x and y checks are independent, so a corner pans diagonally. With a
                    // 1920-pixel-wide screen, x above 1740 pans right by 1.
                    if (Input.mousePosition.x > Screen.width - DRAG_CAM_MARGIN_X)
                    {
                        ChangeCamPos(new Vector2(DRAG_CAM_MOVEMENT_X, 0));
                    }
                    else if (Input.mousePosition.x < DRAG_CAM_MARGIN_X)
                    {
                        ChangeCamPos(new Vector2(-DRAG_CAM_MOVEMENT_X, 0));
                    }

                    if (Input.mousePosition.y > Screen.height - DRAG_CAM_MARGIN_Y)
                    {
                        ChangeCamPos(new Vector2(0, DRAG_CAM_MOVEMENT_Y));
                    }
                    else if (Input.mousePosition.y < DRAG_CAM_MARGIN_Y)
                    {
                        ChangeCamPos(new Vector2(0, -DRAG_CAM_MOVEMENT_Y));
                    }
                }
                Vector2 finalPosition = isoWorldManager.World.MouseIsoTilePosition();
                // Position is the origin plus the mouse tile travel. With an object origin of
                // (4,2), a press at tile (10,10) and the mouse now at (12,9), the delta is (-2,1)
                // and the new position is (6,1).
                Vector2 dragDelta = new Vector2(dragOriginMousePosition.x - finalPosition.x, dragOriginMousePosition.y - finalPosition.y);

                model.Position = new Vector2(dragOriginObjectPosition.x - dragDelta.x, dragOriginObjectPosition.y - dragDelta.y);
            }
        }

        private static void ChangeCamPos(Vector3 pos)
        {
            // Moves the first target of ProCamera2D, so at least one camera target must exist.
            ProCamera2D.Instance.CameraTargets[0].TargetTransform.position += pos;
        }

        private void GetInitialState()
        {
            // Called on StartCloseDrag, so later deltas are relative to where the object stood
            // when the close drag began.
            coll = GetComponentInChildren<Collider2D>();
            dragOriginObjectPosition = model.Position;
        }

        #region Interaction callbacks

        public override void StartCloseDrag()
        {
            stateModel.IsCloseDragging = true;
            stateModel.IsCameraDraggable = false;
            isoObject.enabled = true;
            GetInitialState();
        }

        public override void StopCloseDrag()
        {
            stateModel.IsCloseDragging = false;
            stateModel.IsCameraDraggable = true;
            // Clearing the flags happens at once, while the state model's own stop is delayed a
            // frame.
            StartCoroutine(StopDraggingRoutine());
        }

        public override void Rotate()
        {
            validateDrag.CheckPos();
        }

        public override void Trash()
        {
            // While bulldozing, trashing leaves any drag running.
            if (!stateModel.IsBulldozing)
            {
                ForceStopDragging();
            }
        }

        public override void Cancel()
        {
            // Cancel does nothing for an unconfirmed object; otherwise it restores the position
            // recorded by Select.
            if (!weObjectModel.Confirmed)
            {
                return;
            }

            model.Position = OriginObjectPosition;
            ForceStopDragging();
            stateModel.IsCameraDraggable = true;
        }

        public override void Select()
        {
            validateDrag.CheckPos();
            OriginObjectPosition = model.Position;
            stateModel.IsCameraDraggable = true;
        }

        #endregion

        /// <summary>
        /// Clears the last dragged controller, then StopCloseDrag re-enables camera dragging and
        /// schedules AttemptStopDragging.
        /// </summary>
        public void ForceStopDragging()
        {
            stateModel.IsCloseDragging = false;
            stateModel.LastDraggedObjectController = null;
            StopCloseDrag();
        }

        protected IEnumerator StopDraggingRoutine()
        {
            // WaitForEndOfFrame resumes only after the current frame has rendered.
            yield return new WaitForEndOfFrame();
            stateModel.AttemptStopDragging();
        }
    }
}
