/*
 * Button that instantiates a window prefab through the Zenject container and hands the window to
 * the UI manager to show. The instance is cached, so later clicks reuse it. When Toggable is set
 * and an instance exists, a click asks the manager to hide it instead.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Remote;
using Zenject;

namespace UI.Behaviors
{
	public class CreateWindowButton : MonoBehaviour, IPointerClickHandler
	{
		public bool IsUIShieldTransparent;

		public bool IsHiding = true;

		public bool Toggable;

		public BaseUIWindow WindowPrefab;

		protected BaseUIWindow windowInstance;

		DiContainer diContainer;
		IUIManager uiManager;

		[Inject]
		public void Construct(DiContainer diContainer, IUIManager uiManager, ILoginManager loginManager)
		{
			this.diContainer = diContainer;
			this.uiManager = uiManager;
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			if (!Toggable)
			{
				CreateWindow();
				ShowWindow();
			}
			else if (windowInstance != null)
			{
				uiManager.HideWindow(windowInstance.GetComponent<BaseUIWindow>());
			}
			else
			{
				CreateWindow();
				ShowWindow();
			}
		}

		protected virtual void CreateWindow()
		{
			if (windowInstance == null)
			{
				// Instantiating through the container lets Zenject inject the window's
				// dependencies.
				windowInstance = diContainer.InstantiatePrefab(WindowPrefab).GetComponent<BaseUIWindow>();
			}
		}

		protected virtual void ShowWindow()
		{
			uiManager.ShowWindow(windowInstance.GetComponent<BaseUIWindow>(), IsHiding, IsUIShieldTransparent);
		}
	}
}
