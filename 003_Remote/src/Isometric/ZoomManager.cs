/*
 * Keeps an integer zoom level and applies it to the pixel-perfect camera module, adding a modifier
 * chosen from the device's width. The constructor starts a coroutine that sizes the module to the
 * screen, picks pixels per unit from the DPI, waits one fixed update, sets the modifier and
 * applies the middle zoom. Every level change resizes the camera and raises ZoomChangedEvent.
 */
using System;
using System.Collections;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using Utils;
using Zenject;

namespace Isometric
{
    public class ZoomManager
    {
        public event EventHandler ZoomChangedEvent;

        [Inject]
        public ZoomManager(ProCamera2DPixelPerfect pixelModule, AsyncProcessor asyncProcessor)
        {
            this.pixelModule = pixelModule;
            asyncProcessor.StartCoroutine(GoToCorrectZoom());
        }

        public int CurrentZoomLevel
        {
            get => currentZoomLevel;
            private set
            {
                currentZoomLevel = value;
                // The module zoom is the level plus the modifier, so level 2 with modifier 1 gives
                // 3.
                pixelModule.Zoom = CurrentZoomLevel+zoomSizeModifier;
                pixelModule.ResizeCameraToPixelPerfect();
                ZoomChangedEvent?.Invoke(this, EventArgs.Empty);
            }
        }

        public void Zoom(int zoomIncrement)
        {
            // The signed increment goes through the setter, so level 2 with -1 gives level 1; no
            // bounds are applied here.
            CurrentZoomLevel += zoomIncrement;
        }

        public void GoAtZoom(int zoomLevel)
        {
            CurrentZoomLevel = zoomLevel;
        }
        
        private IEnumerator GoToCorrectZoom()
        {
            pixelModule.TargetViewportSizeInPixels.x = Screen.width;
            pixelModule.TargetViewportSizeInPixels.y = Screen.height;
            pixelModule.PixelsPerUnit = BASE_PIXELS_PER_UNIT;

            // Screens above 190 DPI use 32 pixels per unit instead of 16.
            if (Screen.dpi > RETINA_DPI)
            {
                pixelModule.PixelsPerUnit = HIGH_DENSITY_PIXELS_PER_UNIT;
            }

            // The resolution read and the first zoom both happen one fixed update after
            // construction. Until then currentZoomLevel holds MID_ZOOM, but this class hasn't
            // zoomed the module yet.
            yield return new WaitForFixedUpdate();
            var currentDeviceWidthResolution = Screen.currentResolution.width;

            // Widths up to 2800 get a modifier of 0, and only wider screens, such as 3840, get 1.
            if (currentDeviceWidthResolution <= devicesSize[MID_RESOLUTION_INDEX])
            {
                zoomSizeModifier = DEFAULT_ZOOM_SIZE_MODIFIER;
            }
            else if (currentDeviceWidthResolution <= devicesSize[HIGH_RESOLUTION_INDEX])
            {
                zoomSizeModifier = DEFAULT_ZOOM_SIZE_MODIFIER;
            }
            else
            {
                zoomSizeModifier = 1;
            }
            
            CurrentZoomLevel = MID_ZOOM;
        }

        private readonly ProCamera2DPixelPerfect pixelModule;
        public const int MIN_ZOOM = 1;
        public const int MAX_ZOOM = 4;
        private const int RETINA_DPI = 190;
        private const float BASE_PIXELS_PER_UNIT = 16;
        private const float HIGH_DENSITY_PIXELS_PER_UNIT = 32;
        
        /// <summary>
        /// Stays 0 until the coroutine sets it.
        /// </summary>
        private int zoomSizeModifier; // value for UHD and bigger devices
        private const int DEFAULT_ZOOM_SIZE_MODIFIER = 0;
        
        private readonly int[] devicesSize = new[] {800, 1200, 2800};
        private const int MID_RESOLUTION_INDEX = 1;
        private const int HIGH_RESOLUTION_INDEX = 2;
        private const int MID_ZOOM = 2;
        private int currentZoomLevel = MID_ZOOM;
    }
}
