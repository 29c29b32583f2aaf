/*
 * Shows a price number on a UI prefab made through its Zenject factory. Construct fills in the
 * text and places the object under a parent at a local position, and the object is removed only
 * when something calls DestroyMyself.
 */
using TMPro;
using UnityEngine;
using Zenject;

namespace WorldEditing.WriteAsYouBuild
{
    public class GainStarAnim : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI numberField;

        [Inject]
        private void Construct(int price, Transform parentTransform, Vector2 startPosition)
        {
            numberField.text = price.ToString();
            // Passing false keeps local values, so startPosition is taken relative to the parent.
            transform.SetParent(parentTransform, false);
            transform.localPosition = startPosition;
        }

        public void DestroyMyself()
        {
            Destroy(gameObject);
        }

        public class Factory : PlaceholderFactory<int, Transform, Vector2, GainStarAnim>
        {
        }
    }
}
