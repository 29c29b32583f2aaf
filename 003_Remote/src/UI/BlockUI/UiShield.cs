/*
 * Screen blocker built by a Zenject factory that passes a hideEverything flag. On construction it
 * sets canvas sorting order 3 when the flag is true or 1 when it is false, and activates the
 * image. Hide destroys the object at once, and Alpha writes straight to the canvas group.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;
using Zenject;

namespace UI.BlockUI
{
	public class UiShield : MonoBehaviour, IUIBlocker
	{
		public class Factory : PlaceholderFactory<bool, UiShield>
		{
			[Inject]
			public Factory() {}
		}

		[FormerlySerializedAs("Image")] [SerializeField]
		private Image image;
		[SerializeField]
		private CanvasGroup canvasGroup;

		[Inject]
		public void Construct(bool hideEverything)
		{
			SetSortingOrder(hideEverything);
			image.gameObject.SetActive(true);
		}

		public void Hide()
		{
			Destroy(gameObject);
		}

		public float Alpha
		{
			set
			{
				canvasGroup.alpha = value;
			}
		}

		public void SetSortingOrder(bool hideEverything)
		{
			GetComponent<Canvas>().sortingOrder = hideEverything ? 3 : 1;
		}
	}
}
