/*
 * Hides the assigned tooltip on Start, then each pointer press on this object shows or hides it in
 * turn.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace UI.UIElements.ToolTip
{
    public class ToolTipButton : MonoBehaviour, IPointerDownHandler
    {
        [SerializeField] GameObject toolTip = default;

        private void Start()
        {
            toolTip.SetActive(false);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            toolTip.SetActive(!toolTip.activeSelf);
        }
    }
}
