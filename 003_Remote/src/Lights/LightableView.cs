/*
 * Switches the SFLight children of one lightable object on and off to follow its model's
 * LightState, and books each active light in the LightManager's shared SwitchedOnLights list.
 * Lights are switched on only at night and only while the list holds fewer than
 * MaximumNumberOfLights entries. At night, past the cap, the model's state is reset to false and
 * the manager shows its alert. Destroying the view frees its entries in the shared list.
 */
using System;
using System.Linq;
using Worlds.Data;
using Zenject;

namespace Lights
{
    public class LightableView : UnityEngine.MonoBehaviour
    {
        /// <summary>
        /// Filled lazily by AllLights, including inactive children, so lights that are currently
        /// off are still found.
        /// </summary>
        private SFLight[] allLights;
        private LightManager lightManager;
        private ILightableModel model;

        [Inject]
        public void Construct(ILightableModel model, LightManager lightManager)
        {
            this.lightManager = lightManager;
            this.model = model;
            this.model.LightStateChanged += LightStateChanged;
            // Outside night, the initial state is left as the scene has it; only later
            // LightStateChanged events act.
            if (this.lightManager.LightStyle != LightStyle.Night)
            {
                return;
            }

            if (model.LightState)
            {
                TurnLightsOn();
            }
            else
            {
                TurnLightsOff();
            }
        }

        /// <summary>
        /// True when any of this object's lights is in the shared list.
        /// </summary>
        public bool AreLightsOn => lightManager.SwitchedOnLights.Any(x => AllLights.Contains(x));

        /// <summary>
        /// Checked once per call, before any of this object's lights are added: with 39 lights on,
        /// an object with 3 lights brings the count to 42.
        /// </summary>
        private bool CanLightBeTurnedOn => lightManager.LightStyle == LightStyle.Night && lightManager.SwitchedOnLights.Count < LightManager.MaximumNumberOfLights;

        private SFLight[] AllLights => allLights ?? (allLights = GetComponentsInChildren<SFLight>(true));

        private void LightStateChanged(object sender, EventArgs e)
        {
            if (model.LightState)
            {
                TurnLightsOn();
            }
            else
            {
                TurnLightsOff();
            }
        }

        private void TurnLightsOff()
        {
            foreach (var light in AllLights)
            {
                light.gameObject.SetActive(false);
                // Removing a light that is not in the list has no effect, so turning lights off
                // twice leaves the count correct.
                lightManager.SwitchedOnLights.Remove(light);
            }
        }

        private void TurnLightsOn()
        {
            if (CanLightBeTurnedOn)
            {
                foreach (var light in AllLights)
                {
                    light.gameObject.SetActive(true);
                    // The Contains check stops a light from being counted twice when TurnLightsOn
                    // runs again.
                    if (!lightManager.SwitchedOnLights.Contains(light))
                    {
                        lightManager.SwitchedOnLights.Add(light);
                    }
                }
            }
            else if (lightManager.LightStyle == LightStyle.Night)
            {
                // At night with the cap reached, the request is refused by writing false back to
                // the model.
                model.LightState = false;
                lightManager.ShowAlert();
            }
            else
            {
                // Outside night, lights are forced off.
                TurnLightsOff();
            }
        }


        private void OnDestroy()
        {
            model.LightStateChanged -= LightStateChanged;
            // Frees this object's slots so other objects can switch their lights on.
            foreach (var light in AllLights)
            {
                lightManager.SwitchedOnLights.Remove(light);
            }
        }
    }
}
