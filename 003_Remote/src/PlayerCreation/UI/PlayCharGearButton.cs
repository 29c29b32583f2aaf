/*
 * Gear category tab whose background color shows whether it is selected. The Hair tab selects
 * itself on enable, which matches the panel that the menu opens first.
 */
using Character.Constants;
using UI.UIElements.ButtonMenu;
using UnityEngine;
using UnityEngine.UI;

namespace PlayerCreation.UI
{
    public class PlayCharGearButton : BaseMenuBtn<GearTypes>
    {
        public Image BackgroundImage;

        public void OnEnable()
        {
            if (Value.Equals(GearTypes.Hair))
            {
                DoSelect();
            }
        }

        protected override void DoSelectImplementation()
        {
            BackgroundImage.color = new Color32(2, 76, 75, 255);
        }

        protected override void DoDeselectImplementation()
        {
            BackgroundImage.color = new Color32(51, 197, 171, 255);
        }
    }
}
