/*
 * Switches the SFRenderer on the main camera on and off, and holds the shared list of lights that
 * lightable objects have switched on. A light-style change from the sub-world model toggles the
 * renderer. A toggle requested before the renderer has started is kept in enableAtInit and applied
 * once it starts. Lightable views add and remove their lights in SwitchedOnLights and check its
 * size against MaximumNumberOfLights, calling ShowAlert when the cap blocks them at night. Dispose
 * removes the light-style subscription.
 */
using System;
using System.Collections.Generic;
using I2.Loc;
using Isometric.UI;
using SceneObjectManagement;
using UI.UIElements.Popup;
using Worlds;
using Worlds.Data;
using Worlds.Models;

namespace Lights
{
    public class LightManager : IDisposable
    {
        /// <summary>
        /// The upper bound that LightableView reads before it switches an object's lights on.
        /// </summary>
        private const int MAXIMUM_LIGHTS = 40;
        private readonly ISceneObjectManager sceneObjectManager;
        private readonly SFRenderer sfRenderer;
        private readonly SkyView skyView;
        private readonly SmallBearPopUp.Factory smallBearPopUpFactory;
        private readonly SubWorldModel subworldModel;
        private readonly WorldController worldController;
        /// <summary>
        /// The last value passed to ToggleLightingSystem(bool) before the renderer started;
        /// InitSfRenderer replays it.
        /// </summary>
        private bool enableAtInit;
        private bool isRendererStarted;
        /// <summary>
        /// Non-null while the too-many-lights popup is open, so ShowAlert creates at most one popup
        /// at a time.
        /// </summary>
        private SmallBearPopUp tooMuchLightPopup;

        public LightManager(WorldController worldController, SmallBearPopUp.Factory smallBearPopUpFactory, SubWorldModel subworldModel, SkyView skyView)
        {
            AreLightsActive = true;
            this.worldController = worldController;
            this.smallBearPopUpFactory = smallBearPopUpFactory;
            this.skyView = skyView;
            this.subworldModel = subworldModel;
            this.subworldModel.LightStyleEvent += OnLightStyleChange;
            // Without a main camera, sfRenderer stays null and isRendererStarted stays false, so
            // later toggles are only recorded in enableAtInit.
            if (UnityEngine.Camera.main != null)
            {
                sfRenderer = UnityEngine.Camera.main.GetComponent<SFRenderer>();

                if (sfRenderer.IsStarted)
                {
                    InitSfRenderer();
                    return;
                }

                // The renderer has not started yet, so initialisation waits for its StartEvent.
                sfRenderer.StartEvent += OnRendererStart;
            }
        }

        /// <summary>
        /// Shared by every LightableView; its Count is what the light cap is checked against.
        /// </summary>
        public List<SFLight> SwitchedOnLights { get;  } = new List<SFLight>();
        public static int MaximumNumberOfLights => MAXIMUM_LIGHTS;

        public LightStyle LightStyle => worldController.ActiveSubWorld.LightStyle;
        public bool AreLightsActive { get; private set; }

        public void Dispose() { subworldModel.LightStyleEvent -= OnLightStyleChange; }

        /// <summary>
        /// Day passes true and night passes false; ToggleLightingSystem(bool) maps that value onto
        /// the renderer.
        /// </summary>
        private void OnLightStyleChange(object sender, LightStyle e) { ToggleLightingSystem(e == LightStyle.Day); }

        private void OnRendererStart(object sender, EventArgs e)
        {
            // A one-shot handler: it unsubscribes first, so InitSfRenderer runs once from this
            // event.
            sfRenderer.StartEvent -= OnRendererStart;
            InitSfRenderer();
        }

        private void InitSfRenderer()
        {
            // Set before the replay so the call below takes the started branch instead of storing
            // the value again.
            isRendererStarted = true;
            ToggleLightingSystem(enableAtInit);
        }


        public void InitializeNumberOfLights()
        {
            SwitchedOnLights.Clear();
        }

        public void ShowAlert()
        {
            // Shows the popup only at night, and not while the previous popup is still showing.
            if (tooMuchLightPopup != null || LightStyle != LightStyle.Night)
            {
                return;
            }

            tooMuchLightPopup = smallBearPopUpFactory.Create(LocalizationManager.GetTranslation("Too_many_lights"), BearPopUp.BearType.SmallOld);
            tooMuchLightPopup.FinishedEvent += OnPopupFinished;
        }

        private void OnPopupFinished(object sender, EventArgs e)
        {
            // Clearing the field lets the next ShowAlert open a fresh popup.
            tooMuchLightPopup.FinishedEvent -= OnPopupFinished;
            tooMuchLightPopup = null;
        }

        public void ToggleLightingSystem()
        {
            // Flips the renderer. If it is enabled, AreLightsActive becomes false and the call
            // passes true, which disables it; if it is disabled, the reverse happens.
            // AreLightsActive ends up equal to the renderer's new enabled state.
            AreLightsActive = !sfRenderer.enabled;
            ToggleLightingSystem(!AreLightsActive);
        }

        public void ToggleLightingSystem(bool turnOn)
        {
            // Before the renderer starts, the value is only stored; the renderer and the sky are
            // left untouched.
            if (!isRendererStarted)
            {
                enableAtInit = turnOn;
                return;
            }
            
            if (sfRenderer != null)
            {
                // The renderer is enabled when turnOn is false: a day style (true) disables it and
                // night (false) enables it.
                sfRenderer.enabled = !turnOn;
            }
            // Once the renderer has started, the sky is refreshed on each toggle.
            skyView.UpdateSky();
        }
    }
}
