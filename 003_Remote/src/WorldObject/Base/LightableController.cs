/*
 * Implements ILightable through a single LightState flag on its model: on and off set the flag
 * whatever its current value, and toggling flips it.
 */
using Lights;

namespace WorldObject.Base
{
    public class LightableController : ILightable
    {
        private readonly ILightableModel model;

        public LightableController(ILightableModel model) => this.model = model;

        public void TurnLightsOn() => model.LightState = true;

        public void TurnLightsOff() => model.LightState = false;

        public void ToggleLights() => model.LightState = !model.LightState;

        public bool GetLightState() => model.LightState;
    }
}
