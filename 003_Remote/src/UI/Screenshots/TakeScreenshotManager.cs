/*
 * Runs screenshot mode: PrepareToTakeScreenshot enters it, CaptureScreenshot saves an image and
 * ResetScreenAfterCapture leaves it. Entering blocks object interaction, pauses play mode, hides
 * all windows, shows the overlay canvas and saves the zoom level, then after a frame zooms to 1
 * and allows camera drag. The IScreenshotTaker's ScreenshotTaken event starts the canvas flash,
 * and when that resolves the mode is reset and a popup names the folder; a thrown capture error
 * resets at once instead. StartScreenshotMode and StopScreenshotMode bracket the mode for outside
 * listeners.
 */
using System;
using System.Collections;
using Database.Rules;
using I2.Loc;
using Isometric;
using PlayMode;
using SceneObjectManagement;
using UI.Screenshots.Wrappers;
using UI.UIElements.Popup;
using UnityEngine;
using Zenject;

namespace UI.Screenshots
{
    public class TakeScreenshotManager : IDisposable
    {
        /// <summary>
        /// Localized once at construction; passed to the taker as folder and repeated in the
        /// success message.
        /// </summary>
        private readonly string galleryFolder;
        private readonly ScreenshotModel model;
        private readonly ScreenshotCanvas.Factory screenshotCanvasFactory;
        private readonly IScreenshotTaker screenshotTaker;
        private readonly IStateModel stateModel;
        private readonly IUIManager uiManager;
        private readonly ZoomManager zoomManager;
        /// <summary>
        /// Zoom level saved on entering, restored on reset.
        /// </summary>
        private int currentZoomLevel;
        /// <summary>
        /// Overlay of the current session; set to null by the reset.
        /// </summary>
        private ScreenshotCanvas screenshotCanvas;

        public TakeScreenshotManager(IScreenshotTaker screenshotTaker,
            ZoomManager zoomManager, IUIManager uiManager, IStateModel stateModel, ScreenshotModel model,
            ScreenshotCanvas.Factory screenshotCanvasFactory)
        {
            this.screenshotTaker = screenshotTaker;
            this.zoomManager = zoomManager;
            this.uiManager = uiManager;
            this.screenshotCanvasFactory = screenshotCanvasFactory;
            this.stateModel = stateModel;
            this.model = model;

            galleryFolder = LocalizationManager.GetTranslation("no_space_app_name");
            screenshotTaker.ScreenshotTaken += OnScreenshotTaken;
        }

        public void Dispose()
        {
            screenshotTaker.ScreenshotTaken -= OnScreenshotTaken;
        }

        public event EventHandler StartScreenshotMode;
        public event EventHandler StopScreenshotMode;

        public IEnumerator PrepareToTakeScreenshot()
        {
            StartScreenshotMode?.Invoke(this, EventArgs.Empty);
            stateModel.CanInteractWithObjects = false;

            // Only a play-mode state model has a pause flag; other state models skip this.
            var playMode = stateModel as PlayModeStateModel;
            if (playMode != null)
            {
                playMode.Paused = true;
            }

            uiManager.HideAllWindow();
            // Unity's bool conversion treats a destroyed canvas as missing, so a new one is
            // created; a live but inactive one is reactivated.
            if (!screenshotCanvas)
            {
                screenshotCanvas = screenshotCanvasFactory.Create();
            }
            else
            {
                screenshotCanvas.gameObject.SetActive(true);
            }

            currentZoomLevel = zoomManager.CurrentZoomLevel;

            // Zoom and drag change only after the current frame ends, once the canvas is up.
            yield return new WaitForEndOfFrame();

            zoomManager.GoAtZoom(1);
            stateModel.IsCameraDraggable = true;
        }

        private void OnScreenshotTaken()
        {
            // Teardown waits for the flash promise so the canvas still exists while it flashes.
            screenshotCanvas.Flash().Then(() =>
            {
                ResetScreenAfterCapture();
                NotifyUserOfScreenshotTaken();
            });
        }

        public void CaptureScreenshot()
        {
            // Also hides the button window the canvas opened through the UI manager.
            uiManager.HideAllWindow();

            try
            {
                screenshotTaker.TakeScreenshot(galleryFolder);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                uiManager.ShowSmallBearPopUp(LocalizationManager.GetTranslation("Error_Generic"), BearPopUp.BearType.SmallOld);

                ResetScreenAfterCapture();
            }
        }

        private void NotifyUserOfScreenshotTaken()
        {
            var translation1 = LocalizationManager.GetTranslation("Screenshot_taken1");
            var translation2 = Constants.PlatformDefinition.IS_MOBILE 
                ? LocalizationManager.GetTranslation("Screenshot_taken2_mobile") 
                : LocalizationManager.GetTranslation("Screenshot_taken2_desktop");
            // Joined as first sentence, platform hint and folder, separated by spaces and ended
            // with a period.
            var message = translation1 + " " + translation2 + " " + galleryFolder + ".";

            uiManager.ShowSmallBearPopUp(message, BearPopUp.BearType.SmallBuilder);
        }

        public void ResetScreenAfterCapture()
        {
            // Expects the canvas from PrepareToTakeScreenshot to still be set.
            UnityEngine.Object.Destroy(screenshotCanvas.gameObject);
            screenshotCanvas = null;
            uiManager.HideAllWindow();

            StopScreenshotMode?.Invoke(this, EventArgs.Empty);
            stateModel.CanInteractWithObjects = true;

            if (stateModel is PlayModeStateModel playMode)
            {
                playMode.Paused = false;
            }

            // Clears the note for the next session; this raises UserNoteTextEvent.
            model.UserNoteText = "";
            zoomManager.GoAtZoom(currentZoomLevel);
        }
    }
}
