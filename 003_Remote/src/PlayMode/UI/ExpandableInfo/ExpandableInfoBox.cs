/*
 * Info box that toggles between a narrow and a wide width on each click, expanding or collapsing
 * every injected field and showing the divider only while open.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace PlayMode.UI.ExpandableInfo 
{
    public class ExpandableInfoBox : MonoBehaviour, IPointerClickHandler
    {
        /// <summary>
        /// Widths in UI units used for sizeDelta.x. The box is 180 wide when open and 35 when
        /// closed.
        /// </summary>
        private const int OPENED_WIDTH = 180;
        private const int CLOSED_WIDTH = 35;
        
        [SerializeField] private RectTransform divider;
        [SerializeField] private RectTransform rectTransform;
        
        private List<BaseExpandableField> fields;
        private bool isOpened;

        [Inject]
        public void Construct(List<BaseExpandableField> fields)
        {
            this.fields = fields;
        }

        public bool IsOpened
        {
            get => isOpened;
            set
            {
                // Setting the current value does nothing, so ToggleView runs only on a real
                // change.
                if (isOpened == value) return;
                
                isOpened = value;
                ToggleView(IsOpened);
            }
        }

        public void OnPointerClick(PointerEventData eventData) => IsOpened = !IsOpened;

        private void Start()
        {
            // isOpened starts false, so the setter would ignore false. ToggleView is called
            // directly to apply the closed layout.
            ToggleView(false);
        }

        private void ToggleView(bool open)
        {
            rectTransform.sizeDelta = new Vector2(open ? OPENED_WIDTH : CLOSED_WIDTH, rectTransform.sizeDelta.y);
            foreach (var field in fields)
            {
                field.Expanded = open;
            }

            // The divider is optional, and a null reference is skipped.
            if (divider != null)
            {
                divider.gameObject.SetActive(open);
            }
        }
    }
}
