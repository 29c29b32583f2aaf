/*
 * Cancel button: a click calls the editor controller's Close, which hides the window without
 * uploading the text.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace WorldEditing.UIElements.TextEditor.Widgets {

	public class CancelTextEditorBtn : MonoBehaviour, IPointerClickHandler {

		private TextEditorController textEditorController;

		[Inject]
		public void Construct(
			TextEditorController textEditorController) {
			this.textEditorController = textEditorController;
		}

		public void OnPointerClick(PointerEventData eventData) {
			textEditorController.Close();
		}
	}

}
