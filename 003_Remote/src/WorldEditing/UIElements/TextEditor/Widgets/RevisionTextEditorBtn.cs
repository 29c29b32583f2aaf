/*
 * Revision tab button: a click switches the editor to the revision panel. Start hides the button
 * when no teacher revision exists. Otherwise it recolours on each state change: light while the
 * revision panel is showing, dark otherwise.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

namespace WorldEditing.UIElements.TextEditor.Widgets {

	public class RevisionTextEditorBtn : MonoBehaviour, IPointerClickHandler {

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
			model.CurrentState = TextEditorState.ShowRevision;
		}

		void Start() {
			if (!model.IsRevisionAvailable) {
				gameObject.SetActive(false);
				return;
			}

			ColorizeSelf();

			model.StateChangeEvent += OnStateChange;
		}

		private void ColorizeSelf() {
			image.color = model.CurrentState == TextEditorState.ShowRevision
				? view.LightColor
				: view.DarkColor;
		}

		private void OnStateChange(object sender, EventArgs e) {
			ColorizeSelf();
		}

	}

}
