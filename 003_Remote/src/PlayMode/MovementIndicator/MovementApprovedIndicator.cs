/*
 * A UI marker, created by a Zenject placeholder factory, that exposes its RectTransform for
 * positioning and destroys its own GameObject when AnimationEnds is invoked.
 */
using JetBrains.Annotations;
using UnityEngine;
using Zenject;

namespace PlayMode.MovementIndicator
{
    public class MovementApprovedIndicator : MonoBehaviour
    {
        public class Factory: PlaceholderFactory<MovementApprovedIndicator> { }
        [SerializeField] private RectTransform rectTransform;
        public RectTransform RectTransform => rectTransform;

        [UsedImplicitly]
        public void AnimationEnds()
        {
            Destroy(gameObject);
        }
    }
}
