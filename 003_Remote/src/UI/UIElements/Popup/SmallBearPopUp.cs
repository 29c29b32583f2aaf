/*
 * Small bear popup that slides up, fades in its text bubble and, once the base class's delay flag
 * is set, hides itself in reverse. Construct forwards the text, bear type and a divider constant
 * to the base Initialize. The overridden HidePopUp runs the exit animation before it calls the
 * base hide.
 */
using DG.Tweening;
using Installers;
using UnityEngine;
using Zenject;

namespace UI.UIElements.Popup
{
    public class SmallBearPopUp : BearPopUp
    {
        #region Constants
        
        /// <summary>
        /// Passed to the base Initialize together with the text and bear type.
        /// </summary>
        private const float TIMER_DIVIDER = 12f;
        
        #endregion

        #region Public Fields
        
        public GameObject PopupContent;
        public GameObject TextBubble;
        
        #endregion

        #region Construct Methods

        [Inject]
        void Construct(string contentTxt, BearType bearType, ProjectInstaller.Settings settings)
        {
            Initialize(contentTxt, bearType, TIMER_DIVIDER);
        }
        
        #endregion

        #region Unity Methods

        public void Start()
        {
            var bubbleCanvasGroup = TextBubble.GetComponent<CanvasGroup>();
            var popupContentRect = PopupContent.GetComponent<RectTransform>();

            // The bubble starts hidden so it can fade in after the content has moved.
            bubbleCanvasGroup.alpha = 0;

            // Moves the content to Y = -0.6 over 0.3 s and then fades the bubble in over 0.2 s.
            DOTween.Sequence()
                .Append(popupContentRect.DOAnchorPosY(-0.6f, 0.3f))
                .Append(bubbleCanvasGroup.DOFade(1, 0.2f));
            
            // Polls until the base class sets delayed, then starts hiding; the promise is stored
            // in the base field.
            waiterPromise = promiseWaiter.WaitUntil(() => delayed)
                .Then(HidePopUp)
                .Catch(Debug.LogException);
        }

        #endregion
        
        #region Method

        protected override void HidePopUp()
        {
            var bubbleCanvasGroup = TextBubble.GetComponent<CanvasGroup>();
            var popupContentRect = PopupContent.GetComponent<RectTransform>();
            
            // Reverses the entrance, fading the bubble over 0.15 s and sliding to Y = -73 over
            // 0.25 s. base.HidePopUp runs only when the sequence completes.
            DOTween.Sequence()
                .Append(bubbleCanvasGroup.DOFade(0, 0.15f))
                .Append(popupContentRect.DOAnchorPosY(-73, 0.25f))
                .OnComplete(base.HidePopUp);
        }

        #endregion
        
        #region Installer

        /// <summary>
        /// "new" hides the base class's nested Factory, so this one creates SmallBearPopUp.
        /// </summary>
        public new class Factory : PlaceholderFactory<string, BearType, SmallBearPopUp>
        {
            [Inject]
            public Factory()
            {
            }
        }

        #endregion
    }
}
