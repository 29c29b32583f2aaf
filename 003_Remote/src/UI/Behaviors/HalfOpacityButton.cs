/*
 * In Start, replaces the sibling Button's color tints with translucent black whose alpha rises
 * from 120 to 160 to 180 of 255 for the normal, highlighted and pressed states.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.Behaviors
{
    public class HalfOpacityButton : MonoBehaviour {

        // Use this for initialization
        public void Start () {
            var buttonScript = GetComponent<Button>() as Selectable;
            var colorTuner = buttonScript.colors;
            colorTuner.normalColor = new Color32(0, 0, 0, 120);
            colorTuner.highlightedColor = new Color32(0, 0, 0, 160);
            colorTuner.pressedColor = new Color32(0, 0, 0, 180);

            // ColorBlock is a struct, so the edited copy has to be assigned back to take effect.
            buttonScript.colors = colorTuner;
        }
    }
}
