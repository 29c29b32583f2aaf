/*
 * Button that marks being selected by showing a background square instead of Unity's colour or
 * sprite transitions. Select and Deselect only toggle that square.
 */
using UI.UIElements.Buttons;
using UnityEngine;
using UnityEngine.UI;

namespace WorldEditing.UIElements.TextEditor.Widgets {

	public class WalkIdleButton : CustomUnityButton {
		[SerializeField]
		public Image BackgroundSquare;

		/// <summary>
		/// Left empty so the base Selectable shows no visual state changes.
		/// </summary>
		protected override void DoStateTransition(SelectionState state, bool instant) {
		}

		/// <summary>
		/// This replaces the base Select without calling it, so it only shows the square and does
		/// not set selection.
		/// </summary>
		public override void Select() {
			if (BackgroundSquare) {
				BackgroundSquare.gameObject.SetActive(true);
			}
		}

		public void Deselect() {
			if (BackgroundSquare) {
				BackgroundSquare.gameObject.SetActive(false);
			}
		}
	}

}
