/*
 * Lets the student switch an AI-driven world object between walking and idle from the text editor.
 * The buttons are usable only while the text is empty. As soon as any text is typed they are
 * disabled and the AI is switched off. When no IAiController is injected, the whole view is hidden
 * and text changes are not followed.
 */
using System;
using AI;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace WorldEditing.UIElements.TextEditor.Widgets.WalkingButtons {

	public class WalkingButtonsController : IDisposable {

		private IAiController aiController;

		private TextEditorModel textEditorModel;

		private WalkingButtonsView view;

		[Inject]
		public void Construct(
			WalkingButtonsView view,
			TextEditorModel textEditorModel,
			[InjectOptional] IAiController aiController
		) {
			this.view = view;
			this.textEditorModel = textEditorModel;
			this.aiController = aiController;

			view.WalkBtn.onClick.AddListener(OnWalkBtnClick);
			view.IdleBtn.onClick.AddListener(OnIdleBtnClick);
			// The initial state comes from saved student text, not typed text: a null or empty
			// saved text enables the buttons.
			view.SetEnabled(String.IsNullOrEmpty(textEditorModel.StudentText));

			if (aiController != null) {
				textEditorModel.CurrentTextUpdatedEvent += OnTextValueChanged;
				this.aiController = aiController;
			} else {
				view.gameObject.SetActive(false);
			}
		}

		public void Dispose() {
			view.WalkBtn.onClick.RemoveAllListeners();
			view.IdleBtn.onClick.RemoveAllListeners();
		}

		private void OnTextValueChanged(object sender, string text) {
			// Example: typing "a" gives isEnabledCurrently true, so the buttons are disabled and
			// AIEnabled is set to false. Clearing back to "" re-enables the buttons but leaves
			// AIEnabled as it is.
			bool isEnabledCurrently = text != "";
			view.SetEnabled(!isEnabledCurrently);

			if (isEnabledCurrently) {
				aiController.AIEnabled = false;
			}
		}

		private void OnWalkBtnClick() {
			aiController.AIEnabled = true;
		}

		private void OnIdleBtnClick() {
			aiController.AIEnabled = false;
		}
		
	}

}
