/*
 * Rechecks each time the pointer enters, comparing this object's rect with the ScrollRect
 * content's rect, so content resized in between takes effect on the next hover. References are
 * cached in Start.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Dynamically enables and disables the scrollability depending on whether
// the content is larger than the scroll area
namespace UI.Behaviors
{
    [RequireComponent(typeof(ScrollRect))]
    [RequireComponent(typeof(RectTransform))]
    public class DynamicScrollRect : MonoBehaviour, IPointerEnterHandler
    {
        private RectTransform rectTransform;

        private ScrollRect scrollRect;

        public void OnPointerEnter(PointerEventData eventData)
        {
            // Overflow on either axis enables scrolling: content 300 units tall in a 200-unit-tall
            // area turns scrolling on even when the widths fit.
            if (rectTransform.rect.height < scrollRect.content.rect.height ||
                rectTransform.rect.width < scrollRect.content.rect.width)
            {
                scrollRect.enabled = true;
            }
            else
            {
                scrollRect.enabled = false;
            }
        }

        public void Start()
        {
            scrollRect = GetComponent<ScrollRect>();
            rectTransform = GetComponent<RectTransform>();
        }
    }
}
