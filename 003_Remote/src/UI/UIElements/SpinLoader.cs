/*
 * A loading spinner that fades in when started and hides itself after TIMEOUT seconds if no one
 * else hides it. Once the fade-out completes, it destroys its own GameObject.
 */
using DG.Tweening;
using RSG;
using UnityEngine;
using UnityEngine.UI;
using Utils.Timer;
using Zenject;

namespace UI.UIElements
{
    public class SpinLoader : MonoBehaviour
    {
        private const float TIMEOUT = 20f;

        public CanvasGroup CanvasGroup;
        public Image LoaderImage;

        private ITimer promiseTimer;
        private IPromise waitPromise;

        [Inject]
        private void Construct(ITimer promiseTimer)
        {
            this.promiseTimer = promiseTimer;
        }

        // Start is called before the first frame update
        public void Start()
        {
            CanvasGroup.alpha = 0;
            DOTween.To(() => CanvasGroup.alpha, x => CanvasGroup.alpha = x, 1, .6f);
            // After TIMEOUT seconds (20), the loader hides itself if it still exists.
            waitPromise = promiseTimer.WaitFor(TIMEOUT).Then(() => { Hide(); });
        }

        public void PlaceAtEdge(RectTransform.Edge edge)
        {
            var rectTransform = LoaderImage.GetComponent<RectTransform>();
            rectTransform.SetInsetAndSizeFromParentEdge(edge, TIMEOUT, rectTransform.rect.width);
        }

        public void Hide()
        {
            if (waitPromise != null)
            {
                // Cancelling keeps the pending automatic Hide from firing after an early close.
                promiseTimer.Cancel(waitPromise);
            }
            
            // Destruction is chained to the fade-out's completion, so without a CanvasGroup the
            // object is neither faded nor destroyed.
            if (CanvasGroup != null)
                DOTween.To(() => CanvasGroup.alpha, x => CanvasGroup.alpha = x, 0, .6f)
                    .OnComplete(DestroyMe);
        }

        private void DestroyMe()
        {
            Destroy(gameObject);
        }

        public class Factory : PlaceholderFactory<SpinLoader>
        {
            [Inject]
            public Factory()
            {
            }
        }
    }
}
