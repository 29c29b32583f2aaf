/*
 * A short-lived star sprite placed by its factory under a parent at a local position. On Start it
 * rises 2 world units over 0.4 s while fading out over 0.45 s, and then destroys itself.
 */
using DG.Tweening;
using UnityEngine;
using Zenject;

namespace WorldEditing.WriteAsYouBuild
{
    public class SpendBpStar : MonoBehaviour
    {
        [SerializeField] private SpriteRenderer spriteRenderer;

        [Inject]
        private void Construct(Transform parentTransform, Vector2 startPosition)
        {
            transform.SetParent(parentTransform, false);
            transform.localPosition = startPosition;
        }

        private void Start()
        {
            // Sorting order 10 draws the star above sprites with a lower order on the same sorting
            // layer.
            spriteRenderer.sortingOrder = 10;
            transform.DOMoveY(transform.position.y + 2, 0.4f);
            spriteRenderer.DOFade(0, 0.45f).OnComplete(DestroyMyself);
        }

        private void DestroyMyself()
        {
            Destroy(gameObject);
        }

        public class Factory : PlaceholderFactory<Transform, Vector2, SpendBpStar>
        {

        }
    }
}
