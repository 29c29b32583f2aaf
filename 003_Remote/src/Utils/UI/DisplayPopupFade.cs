/*
 * Shows and hides popup content by fading a CanvasGroup's alpha over 0.3 seconds with DOTween, and
 * resolves each promise when its tween completes. Initialize must run first, since Show and Hide
 * use the content and group it stores.
 */
using DG.Tweening;
using RSG;
using UnityEngine;

namespace Utils.UI
{
    public class DisplayPopupFade : IDisplayPopupContent
    {
        private const float FADE_DURATION = 0.3f;

        private GameObject content;
        private CanvasGroup canvasGroup;

        public void Initialize(GameObject content)
        {
            this.content = content;
            canvasGroup = content.GetComponent<CanvasGroup>();
            if (canvasGroup == null)
                canvasGroup = content.AddComponent<CanvasGroup>();
        }

        public IPromise Show()
        {
            content.SetActive(true);
            canvasGroup.blocksRaycasts = true;
            return Fade(1f);
        }

        public IPromise Hide(bool instant = false)
        {
            // Raycasts stop being blocked as soon as a hide starts, so a popup that is fading out
            // no longer takes clicks.
            canvasGroup.blocksRaycasts = false;
            if (instant)
            {
                canvasGroup.alpha = 0f;
                content.SetActive(false);
                return PromiseUtil.Resolve();
            }
            return Fade(0f).Then(() => content.SetActive(false));
        }

        private IPromise Fade(float alpha)
        {
            var promise = new Promise();
            canvasGroup.DOFade(alpha, FADE_DURATION).OnComplete(promise.Resolve);
            return promise;
        }
    }
}
