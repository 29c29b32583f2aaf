/*
 * Shows and hides a UI window either instantly or through DOTween transitions, and raises
 * WindowReady once opening finishes and WindowClosed once closing finishes. Show activates the
 * object. It then either raises WindowReady at once or runs a coroutine that scales AnimatedWindow
 * from 0.7 to full size with an overshoot ease, waits for that tween and one fixed-update step,
 * and then raises WindowReady. Hide either raises WindowClosed and deactivates at once, or first
 * fades the transition canvas group to zero. Both coroutines store their tween in the single tween
 * field, which OnDestroy kills.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace UI.Behaviors {

    public class BaseUIWindow : MonoBehaviour
    {
        private readonly Vector3 closedScale = Vector3.one * 0.7f;
        private readonly Vector3 openScale = Vector3.one;
        public float AnimationLength= 0.3f;

        [Tooltip("If it's Unique the window will be the only window allowed to be shown at one time")]
        public bool IsUnique = true;

        public bool HideEverything = true;
        public event EventHandler WindowReady;

        [Tooltip("This needs to refer to the window itself, not its canvas")]
        public Transform AnimatedWindow;

        [Tooltip("Used for the fade-out.")] [SerializeField]
        private CanvasGroup transitionCanvasGroup;

        [Header("Transition")] 
        [Tooltip("Should this window have a scale transition")] 
        public bool HasAnimatedTransition;

        public event EventHandler WindowClosed;

        public bool IsChained;
        public bool IsDispatchingEvents = true;

        [Tooltip("If it's non disruptive it won't block ui or be considered in windows chains.")]
        public bool IsNonDesruptive;
        private Tween tween;

        public virtual void Show(IUIManager enforcer)
        {
            gameObject.SetActive(true);
            
            if (HasAnimatedTransition)
            {
                StartCoroutine(AnimateOpenWindow());
            }
            else
            {
                WindowReady?.Invoke(this, EventArgs.Empty);
            }
        }

        public virtual void Hide(IUIManager enforcer)
        {
            // An inactive object cannot run a coroutine, so a window that is already hidden takes
            // the immediate path and still raises WindowClosed.
            if (HasAnimatedTransition && gameObject.activeSelf)
            {
                StartCoroutine(AnimateCloseWindow());
            }
            else
            {
                WindowClosed?.Invoke(this, EventArgs.Empty);
                gameObject.SetActive(false);
            }
        }

        protected virtual IEnumerator AnimateOpenWindow()
        {
            // Alpha is reset because a previous close fade leaves the canvas group at 0.
            transitionCanvasGroup.alpha = 1.0f;
            AnimatedWindow.localScale = closedScale;
            tween = AnimatedWindow.DOScale(openScale, AnimationLength).SetEase(Ease.OutBack);
            yield return tween.WaitForCompletion();
            yield return new WaitForFixedUpdate();
            WindowReady?.Invoke(this, EventArgs.Empty);
        }

        private IEnumerator AnimateCloseWindow()
        {
            // The fade lasts a third of AnimationLength: with the default 0.3 it takes 0.1
            // seconds.
            tween = DOVirtual.Float(1.0f, 0.0f, AnimationLength / 3.0f, f => { transitionCanvasGroup.alpha = f; });
            yield return tween.WaitForCompletion();
            WindowClosed?.Invoke(this, EventArgs.Empty);
            gameObject.SetActive(false);
        }

        private void OnDestroy()
        {
            // Stops a running scale or fade so it no longer drives the destroyed transform or
            // canvas group.
            tween.Kill();
        }
    }

}
