/*
 * Shows a price number at an offset from a parent's world position, then animates itself away. It
 * rises two units over 0.4 s while, after a 0.5 s delay, its CanvasGroup fades to zero over 0.35 s
 * and the object then destroys itself.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using Zenject;

namespace WorldEditing.WriteAsYouBuild
{
    public class LoseStarAnim : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI numberField;

        [Inject]
        private void Construct(int price, Transform parentTransform, Vector3 startPosition)
        {
            numberField.text = $"{price}";
            // Not parented, so it does not follow the parent after creation; the offset is added
            // in world space.
            transform.position = parentTransform.position + startPosition;
        }

        private void Start()
        {
            transform.DOMoveY(transform.position.y + 2, 0.4f);
            // The fade ends at about 0.85 s, after the rise has finished.
            GetComponent<CanvasGroup>().DOFade(0, 0.35f)
                .OnComplete(DestroyMyself)
                .SetDelay(0.5f);
        }

        private void DestroyMyself()
        {
            Destroy(gameObject);
        }

        public class Factory : PlaceholderFactory<int, Transform, Vector3, LoseStarAnim>
        {
        }
    }
}
