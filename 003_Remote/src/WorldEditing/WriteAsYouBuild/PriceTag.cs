/*
 * A UI tag that shows a price. Its Zenject factory supplies the price, parent, local start
 * position and object type, and NPC tags get a different container colour. Hide shrinks the
 * container, fades the CanvasGroup after a delay, and then destroys the tag.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using TMPro;

namespace WorldEditing.WriteAsYouBuild
{
    public class PriceTag : MonoBehaviour
    {
        public class Factory : PlaceholderFactory<int, Transform, Vector2, WorldObject.WorldObjectType, PriceTag>
        {
        }

        [SerializeField] private TextMeshProUGUI priceTextField;
        [SerializeField] private GameObject priceContainer;

        [Inject]
        private void Construct(int price, Transform parentTransform, Vector2 startPosition, WorldObject.WorldObjectType worldObjectType)
        {
            priceTextField.text = price.ToString();
            // Passing false keeps the local transform values, so startPosition below is taken
            // relative to the parent.
            transform.SetParent(parentTransform, false);
            transform.localPosition = startPosition;

            if (worldObjectType == WorldObject.WorldObjectType.Npc)
            {
                // Only NPC tags are recoloured; every other type keeps the container's prefab
                // colour.
                priceContainer.GetComponent<Image>().color = new Color32(212, 58, 96, 255);
            }
        }

        public void Hide()
        {
            // The scale takes 0.9 s, and the fade starts at 0.4 s and lasts 0.5 s. Both end at 0.9
            // s, when DestroyMe runs. The GameObject needs a CanvasGroup for the fade.
            priceContainer.transform.DOScale(0.1f, 0.9f).SetEase(Ease.InBack);
            gameObject.GetComponent<CanvasGroup>().DOFade(0, 0.5f).SetDelay(0.4f).OnComplete(DestroyMe);
        }

        private void DestroyMe()
        {
            Destroy(gameObject);
        }
    }
}
