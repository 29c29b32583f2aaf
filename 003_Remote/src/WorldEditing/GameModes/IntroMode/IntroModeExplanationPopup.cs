/*
 * Popup whose parameterless Show and Hide forward to the base window's versions with the injected
 * UI manager. Callers such as the explanation controller therefore need no manager of their own.
 */
using UI;
using UI.Behaviors;
using UI.UIElements;
using UnityEngine;
using UnityEngine.UI;
using WorldEditing.Models;
using Zenject;

namespace WorldEditing.GameModes.IntroMode
{
	public class IntroModeExplanationPopup: BaseUIWindow
	{
		public new class Factory: PlaceholderFactory<IntroModeExplanationPopup>
		{
			[Inject]
			public Factory() { }
		}
		
		private IUIManager uiManager;

		[Inject]
		private void Construct(IUIManager uiManager)
		{
			this.uiManager = uiManager;
		}

		public void Show()
		{
			Show(uiManager);
		}

		public void Hide()
		{
			Hide(uiManager);
		}
	}
}
