using UnityEngine;

namespace Utils
{
    /// <summary>
    /// Workaround specific for fix time animations.
    /// Time animations don't support change of SortingOrder.
    /// Unity Bug.
    /// </summary>
    [ExecuteInEditMode]
    public class AnimatableSortingOrder : MonoBehaviour
    {
        /// <summary>
        /// This is a float so time animations can keyframe it. It is written to the renderer's
        /// integer sortingOrder only when it changes.
        /// </summary>
        [SerializeField]
        private float sortingOrder;
        private float prevSortingOrder;
        private SpriteRenderer spriteRenderer;

        private void Update()
        {
            // The 0.01 tolerance skips the write while the animated value has not moved.
            // prevSortingOrder starts at 0, so a serialized value of 0 is not applied on the first
            // frame.
            if (System.Math.Abs(prevSortingOrder - sortingOrder) < 0.01)
                return;

            prevSortingOrder = sortingOrder;

            // The renderer is looked up once on the first change and then reused.
            if (spriteRenderer == null)
                spriteRenderer = GetComponent<SpriteRenderer>();

            // The cast truncates toward zero, so 2.7 becomes 2 and -1.5 becomes -1.
            var newSortingOrder = (int) sortingOrder;
            spriteRenderer.sortingOrder = newSortingOrder;
        }
    }
}
