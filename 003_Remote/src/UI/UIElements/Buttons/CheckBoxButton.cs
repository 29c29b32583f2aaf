/*
 * Flips the inherited IsSelected flag on each pointer press, starting from the inspector default
 * that Start applies.
 */
using UI.UIElements.Buttons;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UI.UIElements.Buttons
{
    public class CheckBoxButton : SelectableBtn, IPointerDownHandler
    {
        [SerializeField] private bool selectedByDefault;

        private void Start()
        {
            IsSelected = selectedByDefault;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            IsSelected = !IsSelected;
        }
    }
}
