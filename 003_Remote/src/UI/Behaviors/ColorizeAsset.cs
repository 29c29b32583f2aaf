/*
 * Tints components with one palette color in Start: a sprite renderer and an image found on this
 * object or its children, and TextMeshPro text on this object only. The color comes from
 * ALL_COLORS at the index of Color's enum value, unless IsUsingOverrideColor selects
 * OverrideColor.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Constants.ApplicationColors;

using static Constants.ColorPalette;

namespace UI.Behaviors
{
    public class ColorizeAsset : MonoBehaviour
    {
        public Constants.ApplicationColors Color;

        /// <summary>
        /// The enum value is used directly as an array index, so the enum order must line up with
        /// ALL_COLORS.
        /// </summary>
        public UnityEngine.Color32 SelectedColor => ALL_COLORS[(int) Color];

        public bool IsUsingOverrideColor;
        public UnityEngine.Color32 OverrideColor;
        private Constants.ApplicationColors colorCache;

        private void Start()
        {
            colorCache = Color;
            Colorize(Color);
        }

        private void Update()
        {
        }

        public void Colorize(Constants.ApplicationColors color)
        {
            Color color1 = IsUsingOverrideColor ? OverrideColor : SelectedColor;
            if (gameObject.GetComponentInChildren<SpriteRenderer>() != null)
                gameObject.GetComponentInChildren<SpriteRenderer>().color = color1;
            if (gameObject.GetComponentInChildren<Image>() != null)
                gameObject.GetComponentInChildren<Image>().color = color1;
            if (gameObject.GetComponent<TextMeshProUGUI>() != null)
                gameObject.GetComponent<TextMeshProUGUI>().color = color1;
        }
    }
}
