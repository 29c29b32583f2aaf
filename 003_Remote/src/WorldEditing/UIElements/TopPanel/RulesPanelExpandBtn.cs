/*
 * Expand arrow that toggles the extra rules container, offered only when that container has active
 * children at start.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace WorldEditing.UIElements.TopPanel
{
	public class RulesPanelExpandBtn : MonoBehaviour, IPointerClickHandler
	{
		private bool isOpen;

		[SerializeField]
		private GameObject arrow;

		[SerializeField]
		private GameObject ExpandedRulesContainer;

		public void Start()
		{
			isOpen = false;
			arrow.SetActive(false);

			// The arrow is enabled only when ChildCountActive on the container is above zero, and
			// a hidden arrow also blocks clicks.
			if (ExpandedRulesContainer.transform.ChildCountActive() > 0)
				arrow.SetActive(true);
		}

		#region IPointerClickHandler Members

		public void OnPointerClick(PointerEventData eventData)
		{
			if (!arrow.activeSelf)
				return;

			ToggleRulesDisplay();
		}

		#endregion

		private void ToggleRulesDisplay()
		{
			isOpen = !isOpen;
			arrow.transform.rotation = Quaternion.Euler(0f, 0f, isOpen ? 180 : 0);
			ExpandedRulesContainer.SetActive(isOpen);
		}
	}
}
