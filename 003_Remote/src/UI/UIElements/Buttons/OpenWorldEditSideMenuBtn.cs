/*
 * Slides a side menu horizontally on each click. The tween lasts 0.3 seconds and moves between the
 * starting world X captured in Start and X = 0, and the open flag flips after each move.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UI.UIElements.Buttons
{
    public class OpenWorldEditSideMenuBtn : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField] private RectTransform sideMenu;
        private float initialPosition;
        private bool isOpen;

        public void OnPointerClick(PointerEventData eventData)
        {
            sideMenu.DOMoveX(isOpen ? initialPosition : 0, 0.3f);
            isOpen = !isOpen;
        }

        private void Start()
        {
            initialPosition = sideMenu.transform.position.x;
            isOpen = false;
        }
    }
}
