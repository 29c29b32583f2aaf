/*
 * Destroys the assigned trigger object when this object receives a pointer click.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace UI.Behaviors
{
	public class CloseTrigger : MonoBehaviour, IPointerClickHandler
	{
		public GameObject trigger;

		public void OnPointerClick(PointerEventData eventData)
		{
			Destroy(trigger.gameObject);
		}
	}
}
