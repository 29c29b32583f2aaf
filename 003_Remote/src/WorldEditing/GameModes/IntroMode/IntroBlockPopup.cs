/*
 * Popup whose single button closes the popup and opens the text editor on the intro passage of the
 * world's active sub-world.
 */
using TMPro;
using UI;
using UI.Behaviors;
using UnityEngine;
using UnityEngine.UI;
using WorldEditing.Commands;
using WorldEditing.Models;
using WorldObject.Passage;
using Worlds.Interfaces;
using Zenject;

namespace WorldEditing.GameModes.IntroMode
{
	public class IntroBlockPopup: BaseUIWindow
	{
		public new class Factory: PlaceholderFactory<IntroBlockPopup>
		{
			[Inject]
			public Factory() { }
		}
		
		[SerializeField]
		private Button writeBridgeBtn;

		private IUIManager uiManager;

		
		[Inject]
		private void Construct(IWorld world, OpenTextEditorCommand textEditorCommand, IUIManager uiManager)
		{
			writeBridgeBtn.onClick.AddListener(() =>
			{
				// The passage is read when the button is clicked, not when the popup is built, so
				// it follows whichever sub-world is active at that moment.
				IPassage passage = world.ActiveSubWorld.IntroPassage;

				
				// The popup is hidden before the editor command runs.
				uiManager.HideWindow(this);
				textEditorCommand.Param = passage;
				textEditorCommand.Execute();
			});
		}
	}
}
