using DG.Tweening;
using RSG;
using UnityEngine;

namespace Utils.UI
{
    /// <summary>
    /// The frame of a popup, resized to the content it holds.
    /// </summary>
    public class ViewContainer : MonoBehaviour
    {
        private const float RESIZE_DURATION = 0.3f;

        public IPromise AnimateResizeContainer(Vector2 size, Vector2 margin)
        {
            var promise = new Promise();
            GetComponent<RectTransform>().DOSizeDelta(size + margin, RESIZE_DURATION).OnComplete(promise.Resolve);
            return promise;
        }
    }
}
