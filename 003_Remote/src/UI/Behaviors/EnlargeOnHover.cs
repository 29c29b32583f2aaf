/*
 * Scales this transform to 110% over 0.2 seconds when the pointer enters, and back to 100% over
 * 0.1 seconds when it leaves. The previous tween is killed first so the two never run together.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UI.Behaviors
{
	public class EnlargeOnHover : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
	{
		Tweener tweener;

		public void OnPointerEnter(PointerEventData eventData)
		{
	        Enlarge();
		}

		public void OnPointerExit(PointerEventData eventData)
		{
	        Reduce();
		}

	    public void Enlarge()
	    {
	        if (tweener != null)
				tweener.Kill();
			tweener = transform.DOScale(new Vector3(1.1f, 1.1f, 1.1f), 0.2f);
	    }

	    public void Reduce()
	    {
	        if (tweener != null)
				tweener.Kill();
			tweener = transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.1f);
	    }
	}
}
