/*
 * Recolors the outline, background, icon and label to match the selected state. Selected colors
 * are fully opaque, while unselected ones use uninteractableTransparency as alpha, so the default
 * of 0.5 shows them half transparent.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace UI.UIElements.Buttons.SelectHandlers
{
    public class ColorOutlineSelectHandler : AbstractSelectedHandler
    {
        [SerializeField] private float uninteractableTransparency = .5f;

        [SerializeField] private Image outlineImage;
        [SerializeField] private Image backgroundImage;
        [SerializeField] private Image iconImage;
        [SerializeField] private TextMeshProUGUI labelText;

        [SerializeField] private Color32 selectedBackColor;
        [SerializeField] private Color32 unselectedBackColor;
        [SerializeField] private Color32 selectedLabelColor;
        [SerializeField] private Color32 unselectedLabelColor;

        public override void DoSelect(bool isSelected)
        {
            // The outline takes selectedBackColor when selected and unselectedLabelColor when not.
            Color tempColor = isSelected ? selectedBackColor : unselectedLabelColor;
            tempColor.a = isSelected ? 1 : uninteractableTransparency;
            outlineImage.color = tempColor;

            tempColor = isSelected ? selectedBackColor : unselectedBackColor;
            tempColor.a = isSelected ? 1 : uninteractableTransparency;
            backgroundImage.color = tempColor;

            tempColor = isSelected ? selectedLabelColor : unselectedLabelColor;
            tempColor.a = isSelected ? 1 : uninteractableTransparency;
            iconImage.color = tempColor;

            // The label reuses the icon's color from the line above, alpha included.
            labelText.color = tempColor;
        }
    }
}
