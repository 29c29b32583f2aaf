/*
 * Runs a radial menu of object controls that appears beside the selected world object in the
 * editor, follows it while it moves, and passes button presses to command factories. A selection
 * change from WEStateModel shows or hides the menu and picks the visible buttons and the radial
 * spacing. Update tracks the object's isometric position and shifts the menu by the screen-space
 * delta. Zoom changes rescale the menu and set the vertical offset that PlaceAtObject uses.
 * Construct subscribes to model, zoom and window events, Initialize fetches the RadialLayout and
 * hooks dragged-object clicks, and OnDestroy removes the three Construct subscriptions.
 */
using System;
using Commands;
using Database.Metadata;
using Database.Rules;
using Events;
using Isometric;
using Lights;
using UI;
using UI.Behaviors;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using WorldEditing.Commands.ObjectControls;
using WorldEditing.Managers;
using WorldEditing.Models;
using WorldEditing.UIElements.TextEditor;
using WorldObject;
using WorldObject.DecorationObject;
using WorldObject.Passage;
using Zenject;

namespace WorldEditing.UIElements
{
    public class MobileDragControl : MonoBehaviour, IInitializable
    {
        #region References

        [SerializeField] private Button goToSubworldBtn;
        [FormerlySerializedAs("AddTriggerBtn")] [SerializeField] private Button addTriggerBtn;
        [FormerlySerializedAs("BulldozeBtn")] [SerializeField] public Button bulldozeBtn;
        [FormerlySerializedAs("DuplicateBtn")] [SerializeField] public Button duplicateBtn;
        [FormerlySerializedAs("LightButton")] [SerializeField] public Button lightButton;
        [FormerlySerializedAs("RotateBtn")] [SerializeField] public Button rotateBtn;
        [FormerlySerializedAs("TrashBtn")] [SerializeField] public Button trashBtn;
        private Isometric.BulldozerManager bulldozerManager;
        private CancelObjectCommand.Factory cancelObjectFactory;
        private ConfirmObjectCommand.Factory confirmObjectFactory;
        /// <summary>
        /// The selected object the menu follows; null while nothing is selected, which also stops
        /// Update from tracking.
        /// </summary>
        private IWorldObject draggedObject;

        private DuplicateObjectCommand.Factory duplicateObjectFactory;
        /// <summary>
        /// True from selection until deselection; Update only tracks movement while it is set.
        /// </summary>
        private bool isDragged;
        /// <summary>
        /// Last isometric position seen for draggedObject. Update diffs against it to get the
        /// movement delta, and each placement resets it so a move is not applied twice.
        /// </summary>
        private Vector3 isoObPos;

        private IsoWorldManager isoWorldManager;

        private LightManager lightManager;
        private Camera mainCamera;
        private WEMouseManager mouseManager;
        private RadialLayout radialLayout;


        /// <summary>
        /// Saved chainable decorations use this wider spacing over a narrower arc (52, 195). Every
        /// other selection uses regularRadialSetup (25, 350).
        /// </summary>
        private readonly RadialLayoutSetup chainableRadialSetup = new RadialLayoutSetup(52.00f, 195f);
        private readonly RadialLayoutSetup regularRadialSetup = new RadialLayoutSetup(25.00f, 350f);

        /// <summary>
        /// Set by Rotate so the next Update takes the object's current position as the new baseline
        /// without moving the menu by whatever position change the rotation caused.
        /// </summary>
        private bool rotated;

        private RotateObjectCommand.Factory rotateObjectFactory;

        private bool selectionChanged;
        private WEStateModel stateModel;
        private GoToSubworldObjectCommand.Factory subworldObjectFactory;

        private TrashObjectCommand.Factory trashObjectFactory;
        private IUIManager uiManager;
        /// <summary>
        /// Extra vertical screen offset added only in PlaceAtObject; it stays 0 until OnZoomChanged
        /// runs for levels 1 to 5.
        /// </summary>
        private int yOffset;
        private ZoomManager zoomManager;

        /// <summary>
        /// Looks up Camera.main on first use and caches it. Unity's overloaded null check also
        /// treats a destroyed camera as null, so a replacement is fetched.
        /// </summary>
        private Camera MainCamera
        {
            get
            {
                if (mainCamera != null) return mainCamera;
                mainCamera = Camera.main;
                return mainCamera;
            }
        }

        /// <summary>
        /// Pair of RadialLayout settings that ActivateButtons always applies together.
        /// </summary>
        private class RadialLayoutSetup
        {
            public readonly float FDistance;
            public readonly float MaxAngle;

            public RadialLayoutSetup(float fDistance, float maxAngle)
            {
                FDistance = fDistance;
                MaxAngle = maxAngle;
            }
        }

        #endregion

        #region Inject

        /// <summary>
        /// Each handler added here is removed in OnDestroy. Selection, zoom and window events can
        /// arrive before Initialize has fetched the RadialLayout.
        /// </summary>
        [Inject]
        public void Construct(
            WEStateModel stateModel,
            IsoWorldManager worldManager,
            Isometric.BulldozerManager bulldozerManager,
            ZoomManager zoomManager,
            LightManager lightManager,
            IUIManager uiManager,
            TrashObjectCommand.Factory trashObjectFactory,
            RotateObjectCommand.Factory rotateObjectFactory,
            ConfirmObjectCommand.Factory confirmObjectFactory,
            DuplicateObjectCommand.Factory duplicateObjectFactory,
            CancelObjectCommand.Factory cancelObjectFactory,
            GoToSubworldObjectCommand.Factory subworldObjectFactory,
            WEMouseManager mouseManager
        )
        {
            this.stateModel = stateModel;
            this.stateModel.SelectedObjectChangedEvent += OnSelectedChanged;

            this.zoomManager = zoomManager;
            this.zoomManager.ZoomChangedEvent += OnZoomChanged;

            this.uiManager = uiManager;
            this.uiManager.WindowShowedEvent += OnWindowShownEvent;

            isoWorldManager = worldManager;
            this.bulldozerManager = bulldozerManager;
            this.lightManager = lightManager;

            this.trashObjectFactory = trashObjectFactory;
            this.rotateObjectFactory = rotateObjectFactory;
            this.confirmObjectFactory = confirmObjectFactory;
            this.duplicateObjectFactory = duplicateObjectFactory;
            this.cancelObjectFactory = cancelObjectFactory;
            this.subworldObjectFactory = subworldObjectFactory;
            this.mouseManager = mouseManager;
        }

        /// <summary>
        /// Called after injection through IInitializable. The RadialLayout must sit on this same
        /// GameObject, otherwise ActivateButtons dereferences null on the first selection.
        /// </summary>
        public void Initialize()
        {
            radialLayout = GetComponent<RadialLayout>();
            mouseManager.DraggedObjectClickEvent += OnDraggedObjectClick;
        }

        /// <summary>
        /// A click on the object being dragged re-anchors the menu at the cursor.
        /// </summary>
        private void OnDraggedObjectClick(object sender, EventArgs e)
        {
            PlaceAtClick();
        }

        /// <summary>
        /// Opening any window while something is selected cancels the pending edit. Opening a
        /// TextEditorView leaves the selection in place.
        /// </summary>
        private void OnWindowShownEvent(object sender, EventArgs<BaseUIWindow> e)
        {
            if (stateModel.SelectedObject != null && !(e.Content is TextEditorView))
                Cancel();
        }

        #endregion

        #region Unity methods

        /// <summary>
        /// The starting scale equals the zoom level 2 values in OnZoomChanged (0.14 on mobile, 0.08
        /// otherwise).
        /// </summary>
        private void Start()
        {
            transform.localScale =
                Constants.PlatformDefinition.IS_MOBILE ? new Vector3(0.14f, 0.14f, 1f) : new Vector3(0.08f, 0.08f, 1);
        }

        /// <summary>
        /// Moves the menu by the same amount the object moved since the last frame, so the menu
        /// keeps its offset from the object. Example: the object goes from iso (3,4,0) to (4,4,0),
        /// the delta (1,0,0) is passed to MoveControl, and isoObPos becomes (4,4,0). This runs only
        /// while the GameObject is active, which OnSelectedChanged ties to having a selection.
        /// </summary>
        private void Update()
        {
            if (rotated)
            {
                isoObPos = draggedObject.Position;
                rotated = false;
            }
            else if (draggedObject != null && isDragged)
            {
                if (isoObPos != draggedObject.Position)
                {
                    var delta = draggedObject.Position - isoObPos;
                    isoObPos = draggedObject.Position;
                    MoveControl(delta);
                }
            }
        }

        #endregion

        #region Behaviors

        private void MoveControl(Vector3 delta)
        {
            // The iso delta, not an absolute position, goes through IsoToScreen, and the result is
            // added to the current screen position.
            var screenPos = isoWorldManager.World.IsoToScreen(delta);
            transform.position += (Vector3) screenPos;
        }

        /// <summary>
        /// One-shot handler. It unsubscribes itself before snapping the menu, so later position
        /// events from the same object don't move it again.
        /// </summary>
        private void OnObjectPositioned(object sender, Vector3 e)
        {
            stateModel.SelectedObject.ObjectPositionedEvent -= OnObjectPositioned;
            PlaceAtObject();
        }

        /// <summary>
        /// Projects two corners of the object's footprint, ur at (x + size.x, y) and sol at (x, y +
        /// size.y), and puts the menu halfway between them, raised by yOffset. Example: ur.x 10 and
        /// sol.x 4 give xShift -3 and a menu x of 7, and ur.y 2 and sol.y 6 give 4 + yOffset.
        /// </summary>
        private void PlaceAtObject()
        {
            var ur = isoWorldManager.World.IsoToScreen(new Vector3(draggedObject.Position.x + draggedObject.Size.x,
                draggedObject.Position.y, draggedObject.Position.z));
            var sol = isoWorldManager.World.IsoToScreen(new Vector3(draggedObject.Position.x,
                draggedObject.Position.y + draggedObject.Size.y, draggedObject.Position.z));

            var xShift = (sol.x - ur.x) / 2;
            // The z of -92 is the same one PlaceAtClick uses, so both placements share one depth.
            transform.position = new Vector3(ur.x + xShift, (ur.y + sol.y) / 2 + yOffset, -92);

            isoObPos = draggedObject.Position;
        }

        private void PlaceAtClick()
        {
            var pos = MainCamera.ScreenToWorldPoint(Input.mousePosition);
            transform.position = new Vector3(pos.x, pos.y, -92);
            // Resets the tracking baseline so the next Update measures movement from here.
            isoObPos = draggedObject.Position;
        }

        /// <summary>
        /// On a new selection it subscribes to that object's positioned event so the menu snaps to
        /// the object once it is placed. It then activates the menu and sets draggedObject, which
        /// must happen before PlaceAtClick reads the object's position. The menu starts at the
        /// cursor and the buttons are chosen. On deselection the menu is deactivated and tracking
        /// is cleared.
        /// </summary>
        private void OnSelectedChanged(object sender, EventArgs e)
        {
            if (stateModel.SelectedObject != null)
            {
                stateModel.SelectedObject.ObjectPositionedEvent += OnObjectPositioned;
                gameObject.SetActive(true);
                draggedObject = stateModel.SelectedObject;
                PlaceAtClick();
                isDragged = true;

                ActivateButtons();

                selectionChanged = true;
            }
            else
            {
                gameObject.SetActive(false);
                isDragged = false;
                draggedObject = null;
            }
        }

        /// <summary>
        /// Picks the visible buttons by object kind. A passage shows add-trigger only, plus
        /// go-to-subworld for Intro and Outro passages. Any other object always gets rotate. Trash,
        /// duplicate and add-trigger appear only once the object is saved. The light button appears
        /// only for Light-category decorations while LightStyle is Night. Chainable decorations
        /// then lose add-trigger and rotate, take the chainable radial setup if saved, and are the
        /// only objects that can show bulldoze.
        /// </summary>
        private void ActivateButtons()
        {
            var passage = stateModel.SelectedObject as IPassage;

            var isSaved = stateModel.SelectedObject.IsSaved;

            // The regular setup is the default, so a chainable selection's wider spacing does not
            // carry over to the next selection.
            radialLayout.fDistance = regularRadialSetup.FDistance;
            radialLayout.MaxAngle = regularRadialSetup.MaxAngle;

            if (passage != null)
            {
                addTriggerBtn.gameObject.SetActive(true);
                trashBtn.gameObject.SetActive(false);
                duplicateBtn.gameObject.SetActive(false);
                rotateBtn.gameObject.SetActive(false);
                lightButton.gameObject.SetActive(false);
                bulldozeBtn.gameObject.SetActive(false);
                if (passage.PassageType == PassageType.Intro || passage.PassageType == PassageType.Outro)
                {
                    goToSubworldBtn.gameObject.SetActive(true);
                }
                else
                {
                    goToSubworldBtn.gameObject.SetActive(false);
                }
            }
            else
            {
                goToSubworldBtn.gameObject.SetActive(false);

                rotateBtn.gameObject.SetActive(true);

                if (!isSaved)
                {
                    trashBtn.gameObject.SetActive(false);
                    duplicateBtn.gameObject.SetActive(false);
                    addTriggerBtn.gameObject.SetActive(false);
                }
                else
                {
                    trashBtn.gameObject.SetActive(true);
                    duplicateBtn.gameObject.SetActive(true);
                    addTriggerBtn.gameObject.SetActive(true);
                }

                var worldObject = stateModel.SelectedObject as IDecorationObject;

                if (worldObject != null && worldObject.Categories.Contains(Category.Light) &&
                    lightManager.LightStyle == Worlds.Data.LightStyle.Night)
                    lightButton.gameObject.SetActive(true);
                else
                    lightButton.gameObject.SetActive(false);

                if (worldObject != null && worldObject.IsChainable)
                {
                    // An unsaved chainable keeps the regular spacing. Only saved chainables switch
                    // to the chainable setup.
                    radialLayout.fDistance =
                        isSaved ? chainableRadialSetup.FDistance : regularRadialSetup.FDistance;
                    radialLayout.MaxAngle = isSaved ? chainableRadialSetup.MaxAngle : regularRadialSetup.MaxAngle;

                    addTriggerBtn.gameObject.SetActive(false);
                    rotateBtn.gameObject.SetActive(false);
                }

                bulldozeBtn.gameObject.SetActive(BulldozeShouldActivate());
            }
        }

        /// <summary>
        /// True only for a saved chainable decoration object; any other selection, or none, gives
        /// false.
        /// </summary>
        private bool BulldozeShouldActivate()
        {
            return stateModel.SelectedObject is IDecorationObject worldObject &&
                   worldObject.IsChainable &&
                   stateModel.SelectedObject.IsSaved;
        }

        public void Confirm()
        {
            confirmObjectFactory.Create(stateModel.SelectedObject).Execute();
        }

        /// <summary>
        /// rotated must be set before the command runs so Update adopts the post-rotation position
        /// as the baseline instead of shifting the menu.
        /// </summary>
        public void Rotate()
        {
            rotated = true;
            rotateObjectFactory.Create(stateModel.SelectedObject).Execute();
        }

        public void ToggleLights()
        {
            if (stateModel.SelectedObject is ILightable worldObject) worldObject.ToggleLights();
        }

        public void Duplicate()
        {
            // Failures from the command's Execute result go to Debug.LogException through Catch,
            // not up to the caller.
            duplicateObjectFactory.Create(stateModel.SelectedObject).Execute().Catch(Debug.LogException);
        }

        public void Cancel()
        {
            cancelObjectFactory.Create(stateModel.SelectedObject).Execute();
        }

        /// <summary>
        /// Throws ArgumentException whenever the selection is not a passage, including when nothing
        /// is selected.
        /// </summary>
        public void GoToSubworld()
        {
            if (!(stateModel.SelectedObject is IPassage passage))
                throw new ArgumentException(
                    "Go can't go to a subworld if you have not selected a passage");

            subworldObjectFactory.Create(passage).Execute();
        }

        /// <summary>
        /// Sets the menu's scale and yOffset for zoom levels 1 to 5, with larger values on mobile;
        /// any other level leaves both unchanged. Example: level 1 on mobile gives scale 0.20 and
        /// yOffset 2, and level 4 gives 0.09 and 0. The new yOffset only shows the next time
        /// PlaceAtObject runs.
        /// </summary>
        private void OnZoomChanged(object sender, EventArgs e)
        {
            switch (zoomManager.CurrentZoomLevel)
            {
                case 1:
                    transform.localScale = Constants.PlatformDefinition.IS_MOBILE
                        ? new Vector3(0.20f, 0.20f, 1f)
                        : new Vector3(0.13f, 0.13f, 1f);
                    yOffset = Constants.PlatformDefinition.IS_MOBILE ? 2 : 1;
                    break;
                case 2:
                    transform.localScale = Constants.PlatformDefinition.IS_MOBILE
                        ? new Vector3(0.14f, 0.14f, 1f)
                        : new Vector3(0.08f, 0.08f, 1f);
                    yOffset = Constants.PlatformDefinition.IS_MOBILE ? 1 : 0;
                    break;
                case 3:
                    transform.localScale = Constants.PlatformDefinition.IS_MOBILE
                        ? new Vector3(0.11f, 0.11f, 1f)
                        : new Vector3(0.06f, 0.06f, 1f);
                    yOffset = Constants.PlatformDefinition.IS_MOBILE ? 1 : 0;
                    break;
                case 4:
                    transform.localScale = Constants.PlatformDefinition.IS_MOBILE
                        ? new Vector3(0.09f, 0.09f, 1f)
                        : new Vector3(0.04f, 0.04f, 1f);
                    yOffset = 0;
                    break;
                case 5:
                    transform.localScale = Constants.PlatformDefinition.IS_MOBILE
                        ? new Vector3(0.07f, 0.07f, 1f)
                        : new Vector3(0.035f, 0.035f, 1f);
                    yOffset = 0;
                    break;
            }
        }

        public void Trash()
        {
            trashObjectFactory.Create(stateModel.SelectedObject).Execute().Catch(Debug.LogException);
        }

        /// <summary>
        /// The as-cast passes null for anything that is not a decoration object. The button is only
        /// shown when BulldozeShouldActivate is true.
        /// </summary>
        public void Bulldoze()
        {
            bulldozerManager.ActivateBulldozer(stateModel.SelectedObject as IDecorationObject);
        }

        #endregion

        private void OnDestroy()
        {
            stateModel.SelectedObjectChangedEvent -= OnSelectedChanged;
            zoomManager.ZoomChangedEvent -= OnZoomChanged;
            uiManager.WindowShowedEvent -= OnWindowShownEvent;
        }
    }
}
