/*
 * Pointer-click handler that hides the assigned BaseUIWindow by passing the request to the UI
 * manager injected by Zenject, rather than calling the window directly.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

#pragma warning disable 0649

namespace UI.Behaviors
{
	public class CloseThisWindowButton : MonoBehaviour, IPointerClickHandler
	{

		public BaseUIWindow Window;
		IUIManager uiManager;

		[Inject]
		public void Construct(IUIManager uiManager)
		{
			this.uiManager = uiManager;
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			uiManager.HideWindow(Window);
		}
	}
}
