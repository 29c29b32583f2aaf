/*
 * Raises and lowers a content panel on click. It also forces the panel down whenever the
 * world-edit UI manager reports a shown window. Start records the panel's resting world Y, which
 * Hide tweens back to.
 */
using System;
using DG.Tweening;
using UI.Behaviors;
using UnityEngine;
using UnityEngine.EventSystems;
using WorldEditing.UIElements;
using Zenject;

namespace UI.UIElements.Challenges
{
    public class OpenChallengeInfosBtn : MonoBehaviour, IPointerClickHandler
    {
        public Transform Arrow;
        public RectTransform Content;
        private bool isUp;

        private float startPoint;

        [Inject]
        public void Construct(WEUIManager uiManager)
        {
            uiManager.WindowShowedEvent += HidePanel;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (!isUp)
            {
                Show();
            }
            else
            {
                Hide();
            }
        }

        public void Start()
        {
            startPoint = Content.position.y;
        }

        private void HidePanel(object obj, EventArgs args)
        {
            Hide();
        }

        /// <summary>
        /// Sets isUp immediately, so a click during the tween reverses direction from wherever the
        /// panel is.
        /// </summary>
        private void Hide()
        {
            Content.DOMoveY(startPoint, 0.5f);
            Arrow.DOLocalRotate(new Vector3(0, 0, -0.1f), 0.3f);
            isUp = false;
        }

        private void Show()
        {
            // The panel rises to 10.5% of screen height in world Y, which is 113.4 on a
            // 1080-pixel-high screen, and the arrow turns 180 degrees.
            Content.DOMoveY(Screen.height * 0.105f, 0.7f);
            Arrow.DOLocalRotate(new Vector3(0, 0, -180), 0.5f);
            isUp = true;
        }
    }
}
