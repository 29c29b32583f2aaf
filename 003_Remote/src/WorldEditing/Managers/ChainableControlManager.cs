/*
 * Lets the user extend a selected chainable decoration by dragging from one of four direction
 * buttons placed around it, creating copies edge to edge as the mouse moves. AddControls stores
 * the target iso object, creates one button per orientation on first use, and shows only the
 * buttons whose adjacent slot passes drop validation. Pressing a button starts chaining. Each
 * frame, Tick then creates a new decoration when the mouse enters the next slot in the chosen
 * direction over an object of the same type, and that decoration becomes the new target. Releasing
 * the left mouse button ends chaining and re-enables camera dragging. A second small class cancels
 * the selected object when screenshot mode starts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Database;
using Database.Metadata;
using Isometric.IsoOrientation;
using Isometric.Pathfinding;
using SceneObjectManagement;
using UI;
using UI.UIElements.Popup;
using UnityEngine;
using WorldEditing.Commands;
using WorldEditing.Models;
using WorldEditing.UIElements.Chainable;
using WorldObject;
using WorldObject.DecorationObject;
using Zenject;

namespace WorldEditing.Managers
{
    /// <summary>
    /// Registered as ITickable so Tick runs every frame; the chaining state lives in the fields
    /// below and means something only after AddControls has set targetIsoObject.
    /// </summary>
    public class ChainableControlManager : ITickable
    {
        private readonly ChainDragButton.Factory chainableBtnFactory;
        /// <summary>
        /// Filled once with one button per IsoOrientationType value; later AddControls calls reuse
        /// these buttons and only reposition or hide them.
        /// </summary>
        private readonly List<ChainDragButton> buttonsList = new List<ChainDragButton>();
        private readonly Isometric.IsoWorldManager isoWorldManager;
        private readonly MetadataManager medataManager;
        private readonly PreUserObjectCreationCommand preUserObjectCreation;
        private readonly CheckIfSameTypeAtPosCommand sameTypeAtPosCommand;
        private readonly ISceneObjectManager sceneObjectManager;
        private readonly WEStateModel stateModel;
        private readonly ValidateDropAreaCommand validateDropCommand;
        private IsoOrientationType currentChainedOrientation;
        /// <summary>
        /// True from a button press until the left mouse button is released.
        /// </summary>
        private bool isChaining;
        /// <summary>
        /// False while a new decoration is being generated asynchronously, so Tick does not start a
        /// second creation before the first one completes.
        /// </summary>
        private bool isReadyToPlace;
        /// <summary>
        /// Mouse iso position from the last evaluated frame; it starts at the origin, so a first
        /// reading of exactly (0,0,0) counts as unchanged.
        /// </summary>
        private Vector3 lastTickMousePos = new Vector3(0, 0, 0);
        private readonly PathfindingManager pathfindingManager;
        /// <summary>
        /// Object that the buttons and the next placement are measured from; it is replaced by each
        /// newly created decoration so the chain keeps advancing.
        /// </summary>
        private IsoTools.IsoObject targetIsoObject;
        private readonly IUIManager uiManager;
        private ValidateDropAreaCommand validateIsoPosCommand;

        public ChainableControlManager(ChainDragButton.Factory chainableBtnFactory,
                                       ValidateDropAreaCommand validateDropCommand,
                                       WEStateModel stateModel, Isometric.IsoWorldManager isoWorldManager,
                                       ISceneObjectManager sceneObjectManager,
                                       MetadataManager medataManager,
                                       CheckIfSameTypeAtPosCommand sameTypeAtPosCommand,
                                       PreUserObjectCreationCommand preUserObjectCreation,
                                       PathfindingManager pathfindingManager, IUIManager uiManager)
        {
            this.sceneObjectManager = sceneObjectManager;
            this.isoWorldManager = isoWorldManager;
            this.stateModel = stateModel;
            this.validateDropCommand = validateDropCommand;
            this.chainableBtnFactory = chainableBtnFactory;
            this.medataManager = medataManager;
            this.sameTypeAtPosCommand = sameTypeAtPosCommand;
            this.preUserObjectCreation = preUserObjectCreation;
            this.pathfindingManager = pathfindingManager;
            this.uiManager = uiManager;
        }

        public void Tick()
        {
            if (!isChaining) //make sure rest applies only when chaining
                return;

            // Checked before isReadyToPlace so that releasing the button ends chaining even while
            // a creation is still pending.
            if (Input.GetMouseButtonUp(0))
            {
                StopChaining();
                return;
            }

            if (!isReadyToPlace) //wait until currently selected object is valid and ready to place
                return;

            var mouseIsoPos = isoWorldManager.World.MouseIsoPosition();

            if (lastTickMousePos == mouseIsoPos) //don't try to evaluate positions if mouse hasn't changed.
                return;

            lastTickMousePos = mouseIsoPos;

            if (!IsMouseInDirection(currentChainedOrientation, mouseIsoPos)) //don't evaluate if mouse is not in direction of this orientation.
                return;

            if (!sameTypeAtPosCommand.Execute(mouseIsoPos, targetIsoObject)) //cannot chain different types.
                return;

            // The slot is computed from the target rather than the mouse, so new objects line up
            // edge to edge wherever the cursor sits inside the window.
            var newPlacementPosition = GetPositionForNewlyCreated(currentChainedOrientation);

            // The drop validator is shared with PlaceButtonAt, so its ProjectionPosition must be
            // set again before every Execute.
            validateDropCommand.ProjectionPosition = newPlacementPosition;

            if (validateDropCommand.Execute())
                CreateDraggableObject(newPlacementPosition);
        }

        /// <summary>
        /// Returns the slot next to the target on the given side, offset by the target's own size
        /// on one axis. Example: a target at (5,3) with sizeX 2 gives (3,3) for SouthWest and (7,3)
        /// for NorthEast. An orientation not covered by the switch yields (0,0).
        /// </summary>
        private Vector2 GetPositionForNewlyCreated(IsoOrientationType isoOrientation)
        {
            var newIsoPosition = new Vector2(0, 0);

            switch (isoOrientation)
            {
                case IsoOrientationType.SouthWest:
                    newIsoPosition = new Vector2(targetIsoObject.positionX - targetIsoObject.sizeX,
                                                 targetIsoObject.positionY);
                    break;
                case IsoOrientationType.SouthEast:
                    newIsoPosition =
                        new Vector2(targetIsoObject.positionX,
                                    targetIsoObject.positionY - targetIsoObject.sizeY);
                    break;
                case IsoOrientationType.NorthWest:
                    newIsoPosition =
                        new Vector2(targetIsoObject.positionX,
                                    targetIsoObject.positionY + targetIsoObject.sizeY);
                    break;
                case IsoOrientationType.NorthEast:
                    newIsoPosition =
                        new Vector2(targetIsoObject.positionX + targetIsoObject.sizeX,
                                    targetIsoObject.positionY);
                    break;
            }

            return newIsoPosition;
        }

        private void StopChaining()
        {
            isChaining = false;
            stateModel.IsCameraDraggable = true;
        }

        /// <summary>
        /// Tests whether the mouse lies in a window beside the target on the chosen side. Targets
        /// with sizeX of 1 or less are treated as 2x2 to widen the window. Example: a 1x1 target at
        /// (5,3) going SouthWest accepts x in [3,5) and y in [3,5]. Which edges are inclusive
        /// differs per side.
        /// </summary>
        private bool IsMouseInDirection(IsoOrientationType isoOrientation, Vector3 mouseIsoPos)
        {
            var size = targetIsoObject.sizeX <= 1 ? new Vector3(2, 2) : targetIsoObject.size;

            switch (isoOrientation)
            {
                case IsoOrientationType.SouthWest:
                    if (mouseIsoPos.x < targetIsoObject.positionX
                     && mouseIsoPos.x >= targetIsoObject.positionX - size.x
                     && mouseIsoPos.y >= targetIsoObject.positionY
                     && mouseIsoPos.y <= targetIsoObject.positionY + size.y)
                        return true;
                    break;
                case IsoOrientationType.SouthEast:
                    if (mouseIsoPos.x > targetIsoObject.positionX
                     && mouseIsoPos.x < targetIsoObject.positionX + size.x
                     && mouseIsoPos.y <= targetIsoObject.positionY
                     && mouseIsoPos.y > targetIsoObject.positionY - size.y)
                        return true;
                    break;
                case IsoOrientationType.NorthWest:
                    if (mouseIsoPos.x > targetIsoObject.positionX
                     && mouseIsoPos.x < targetIsoObject.positionX + size.x
                     && mouseIsoPos.y >= targetIsoObject.positionY + size.y
                     && mouseIsoPos.y < targetIsoObject.positionY + size.y * 2)
                        return true;
                    break;
                case IsoOrientationType.NorthEast:
                    if (mouseIsoPos.x > targetIsoObject.positionX + size.x
                     && mouseIsoPos.x <= targetIsoObject.positionX + size.x * 2
                     && mouseIsoPos.y >= targetIsoObject.positionY
                     && mouseIsoPos.y <= targetIsoObject.positionY + size.y)
                        return true;
                    break;
            }

            return false;
        }

        /// <summary>
        /// Clears isReadyToPlace first so Tick places nothing more until this creation finishes. If
        /// the pre-creation check fails, the path check fails, or generation fails, the flag stays
        /// false, and no further objects are placed in this drag.
        /// </summary>
        private void CreateDraggableObject(Vector2 newIsoPosition)
        {
            isReadyToPlace = false;
            // The metadata comes from the target's IsoMetadata ID, so the new object is the same
            // decoration type as the one being chained.
            var decorationObjectMetadata =
                medataManager.GetMetadata<DecorationObjectMetadata>(targetIsoObject
                                                                   .GetComponent<IsoMetadata>().MetadataID);

            if (!preUserObjectCreation.Execute(decorationObjectMetadata))
                return;

            // Only non-walkable objects are checked against pathfinding; if the area is rejected,
            // a localized popup is shown and nothing is created.
            if (!targetIsoObject.GetComponent<BaseWorldObjectData>().IsWalkable
             && !pathfindingManager.ValidateAreaPlacement(newIsoPosition, targetIsoObject.sizeXY))
            {
                uiManager.ShowSmallBearPopUp(I2.Loc.LocalizationManager.GetTranslation("403_no_path_create"), BearPopUp.BearType.SmallBuilder);
                return;
            }

            // Generation is asynchronous. The callback positions the object, confirms the
            // position, marks it user-placed, makes it the new target, re-enables placement and
            // registers it. Errors are only logged.
            sceneObjectManager.GenerateDecorationObject(decorationObjectMetadata)
                              .Done(decorationObject =>
                                    {
                                        decorationObject.Position = newIsoPosition;
                                        decorationObject.TryConfirmPosition();
                                        decorationObject.PlacedByUser();

                                        //just to update iso object to new one
                                        targetIsoObject = decorationObject.IsoObject;

                                        isReadyToPlace = true;

                                        sceneObjectManager.AddToObjectList(decorationObject);
                                    }, Debug.LogException);
        }

        /// <summary>
        /// Entry point to show the controls around an object. The validator's source is set before
        /// ConnectButtons because PlaceButtonAt validates every slot against it.
        /// </summary>
        public void AddControls(IsoTools.IsoObject targetIsoObject)
        {
            this.targetIsoObject = targetIsoObject;
            validateDropCommand.SourceIsoObjectInstance = targetIsoObject;

            // Buttons are created only on the first call and kept for later targets.
            if (buttonsList.Count == 0)
                CreateButtons();

            ConnectButtons();
        }

        private void CreateButtons()
        {
            // One button is created per enum value, and handlers are attached only here, so each
            // button has exactly one subscription.
            var types = Enum.GetValues(typeof(IsoOrientationType)).Cast<IsoOrientationType>();

            foreach (var isoType in types)
            {
                var newBtn = chainableBtnFactory.Create(isoType);
                buttonsList.Add(newBtn);
                newBtn.PointerDownEvent += OnDragBtnDown;
            }
        }

        private void OnDragBtnDown(object sender, ChainDragButton.ChainEventArgs e)
        {
            StartChaining(e.IsoOrientation);
        }

        private void StartChaining(IsoOrientationType isoOrientation)
        {
            // Camera dragging is turned off so the drag extends the chain instead of moving the
            // view, and the selection is cleared. isReadyToPlace starts true so the first slot can
            // be filled at once.
            stateModel.IsCameraDraggable = false;
            stateModel.SelectedObject = null;

            currentChainedOrientation = isoOrientation;
            isChaining = true;
            isReadyToPlace = true;
        }

        private void ConnectButtons()
        {
            for (var i = 0; i < buttonsList.Count; i++)
                PlaceButtonAt(buttonsList[i]);
        }

        /// <summary>
        /// Computes the same adjacent slot as GetPositionForNewlyCreated, with z 0, and shows and
        /// attaches the button only if the drop validator accepts that slot; otherwise the button
        /// is hidden.
        /// </summary>
        private void PlaceButtonAt(ChainDragButton buttonToPlace)
        {
            var isoType = buttonToPlace.IsoType;
            var position = new Vector3();

            switch (isoType)
            {
                case IsoOrientationType.SouthWest:
                    position = new Vector3(targetIsoObject.positionX - targetIsoObject.sizeX,
                                           targetIsoObject.positionY);
                    break;
                case IsoOrientationType.SouthEast:
                    position = new Vector3(targetIsoObject.positionX,
                                           targetIsoObject.positionY - targetIsoObject.sizeY);
                    break;
                case IsoOrientationType.NorthWest:
                    position = new Vector3(targetIsoObject.positionX,
                                           targetIsoObject.positionY + targetIsoObject.sizeY);
                    break;
                case IsoOrientationType.NorthEast:
                    position = new Vector3(targetIsoObject.positionX + targetIsoObject.sizeX,
                                           targetIsoObject.positionY);
                    break;
            }

            validateDropCommand.ProjectionPosition = position;

            var canPlace = validateDropCommand.Execute();

            if (canPlace)
            {
                buttonToPlace.gameObject.SetActive(true);
                buttonToPlace.ConnectToIsoObject(targetIsoObject);
            }
            else
            {
                buttonToPlace.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Without forceHide, the buttons stay visible while the selected object is a chainable
        /// decoration; any other selection, or none, hides every button.
        /// </summary>
        public void HideControl(bool forceHide = false)
        {
            if (!forceHide)
            {
                if (stateModel.SelectedObject != null)
                {
                    switch (stateModel.SelectedObject)
                    {
                        //case controlling chainable objects and not chainable objects
                        //not ordinary world objects because we still want the first button to show
                        case IDecorationObject decorationObject:
                            if (decorationObject.IsChainable)
                                return;
                            break;
                    }
                }
            }

            foreach (var chainableBtn in buttonsList)
                chainableBtn.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Subscribes to the screenshot manager in its constructor; when screenshot mode starts, it
    /// calls Cancel on the selected object if there is one.
    /// </summary>
    public class HandlesScreenshotEvent
    {
        private readonly WEStateModel stateModel;

        [Inject]
        public HandlesScreenshotEvent(WEStateModel stateModel, UI.Screenshots.TakeScreenshotManager screenshotManager)
        {
            this.stateModel = stateModel;
            screenshotManager.StartScreenshotMode += OnScreenShotMode;
        }

        private void OnScreenShotMode(object sender, EventArgs e)
        {
            if (stateModel.SelectedObject != null)
                stateModel.SelectedObject.Cancel();
        }
    }
}
