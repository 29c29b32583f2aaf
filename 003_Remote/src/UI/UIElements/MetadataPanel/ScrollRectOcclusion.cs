/*
 * Checks the ScrollRect's content position in every LateUpdate and, only when it has moved, raises
 * ScrollChanged with the children now in view. GetVisibleTransforms counts a child as visible when
 * it is active and its position, offset by the content position, lies within half the viewport
 * size plus half its own size on both axes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UI.UIElements.MetadataPanel
{
    [RequireComponent(typeof(ScrollRect))]
    public class ScrollRectOcclusion : MonoBehaviour
    {
        private Vector2 lastContentPosition;

        public event EventHandler<ScrollOcclusionArgs> ScrollChanged;

        private void LateUpdate()
        {
            var contentPosition = GetComponent<ScrollRect>().content.anchoredPosition;
            if (contentPosition == lastContentPosition)
            {
                return;
            }

            lastContentPosition = contentPosition;
            ScrollChanged?.Invoke(this, new ScrollOcclusionArgs(GetVisibleTransforms()));
        }

        public List<Transform> GetVisibleTransforms()
        {
            var content = GetComponent<ScrollRect>().content;
            var viewport = ((RectTransform) transform).rect;
            var visibleTransforms = new List<Transform>();
            foreach (RectTransform child in content)
            {
                var position = content.anchoredPosition + child.anchoredPosition;
                // Example: a viewport 400 wide and a child 100 wide give a limit of (400+100)/2 =
                // 250, so |x| up to 250 counts as visible.
                if (child.gameObject.activeSelf
                    && Mathf.Abs(position.x) <= (viewport.width + child.rect.width) / 2
                    && Mathf.Abs(position.y) <= (viewport.height + child.rect.height) / 2)
                {
                    visibleTransforms.Add(child);
                }
            }

            return visibleTransforms;
        }
    }
}
