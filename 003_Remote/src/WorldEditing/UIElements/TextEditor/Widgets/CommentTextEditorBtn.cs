/*
 * Comment tab button: a click switches the editor to the comment panel. Start hides the button
 * when the entry has no teacher comment. Otherwise it tracks state changes and uses the light
 * colour when the comment panel is active, the dark colour when it is not.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

namespace WorldEditing.UIElements.TextEditor.Widgets {

	public class CommentTextEditorBtn : MonoBehaviour, IPointerClickHandler {

		[SerializeField] private Image image;
		private TextEditorModel model;
		private TextEditorView view;

		[Inject]
		public void Construct(
			TextEditorModel model,
			TextEditorView view) {

			this.model = model;
			this.view = view;
		}

		public void OnPointerClick(PointerEventData eventData) {
			model.CurrentState = TextEditorState.ShowComment;
		}

		/// <summary>
		/// The button hides itself and skips subscribing when there is no comment, so a hidden
		/// button never reacts to state changes.
		/// </summary>
		void Start() {
			if (!model.IsCommentAvailable) {
				gameObject.SetActive(false);
				return;
			}

			ColorizeSelf();

			model.StateChangeEvent += OnStateChange;
		}

		private void ColorizeSelf() {
			image.color = model.CurrentState == TextEditorState.ShowComment
				? view.LightColor
				: view.DarkColor;
		}

		private void OnStateChange(object sender, EventArgs e) {
			ColorizeSelf();
		}

	}

}
