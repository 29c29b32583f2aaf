/*
 * On enable it caches the TMP_Text on the same object and that text's colour. Update then
 * alternates between Color and the cached colour every FLASH_PERIOD seconds, and OnDisable
 * restores the cached colour. Without a TMP_Text, each of these steps does nothing.
 */
using TMPro;
using UnityEngine;

namespace Utils.Timer
{
    /// <summary>
    /// While enabled, makes the text of its object blink between its own colour and Color.
    /// </summary>
    public class TextFlashColor : MonoBehaviour
    {
        private const float FLASH_PERIOD = 0.25f;

        public Color Color;

        private TMP_Text text;
        private Color originalColor;
        private float elapsed;

        private void OnEnable()
        {
            text = GetComponent<TMP_Text>();
            if (text == null) return;
            originalColor = text.color;
            elapsed = 0;
            text.color = Color;
        }

        private void Update()
        {
            if (text == null) return;
            elapsed += Time.deltaTime;
            // Example: at 0.3 s, 0.3 / 0.25 truncates to 1, which is odd, so the original colour
            // shows; from 0 to 0.25 s, Color shows.
            text.color = (int) (elapsed / FLASH_PERIOD) % 2 == 0 ? Color : originalColor;
        }

        private void OnDisable()
        {
            if (text != null) text.color = originalColor;
        }
    }
}
