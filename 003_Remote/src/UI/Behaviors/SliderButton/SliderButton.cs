using UnityEngine;
using UnityEngine.UI;

namespace UI.Behaviors.SliderButton
{
    public class SliderButton : BaseSliderButton
    {
        [SerializeField] private Image background;
        [SerializeField] private Color32 onColor = new Color32(3, 187, 255, 255);
        [SerializeField] private Color32 offColor = new Color32(152, 179, 190, 255);

        protected override void ShowState()
        {
            base.ShowState();
            background.color = ToggledOn ? onColor : offColor;
        }
    }
}
