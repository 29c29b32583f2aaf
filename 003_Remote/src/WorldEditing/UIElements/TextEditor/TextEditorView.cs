/*
 * Shows the editor window for one text entry. Construct fills the input field with the latest
 * student text, shows the teacher panel or the footer, and colours the window by object kind.
 * Start focuses the input and starts the autosave clock. FixedUpdate raises AutoSaveTextEvent
 * every 30 seconds, and the controller uploads in response. State changes from the revision and
 * comment buttons come back through OnStateChange to fill the teacher text field.
 */
using AI;
using Constants;
using System;
using System.Collections;
using I2.Loc;
using TextManagement.Command;
using UI.Behaviors;
using UI.Behaviors.DynamicColors;
using UI.UIElements.Buttons;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Utils;
using WorldEditing.UIElements.TopPanel;
using WorldObject;
using Zenject;
using TMPro;

namespace WorldEditing.UIElements.TextEditor {

	public class TextEditorView : SingleUseUIWindow {

		[SerializeField, FormerlySerializedAs("DarkColorChanger")]
		private GraphicsColorChanger darkColorChanger;

		[SerializeField, FormerlySerializedAs("IconImage")]
		private Image iconImage;

		[SerializeField, FormerlySerializedAs("LightColorChanger")]
		private GraphicsColorChanger lightColorChanger;

		[SerializeField, FormerlySerializedAs("TeacherCommentContainer")]
		private GameObject teacherCommentContainer;

		[SerializeField]
		private GameObject footer;

		[SerializeField, FormerlySerializedAs("TeacherCommentTxtField")]
		private TextMeshProUGUI teacherCommentTxtField;

		public TMP_InputField InputField;

		private Color32 darkColor;
		private Color32 lightColor;
		private TextEditorModel model;
		private float nextActionTime;
		private int secondCounter;
		private const float AUTOSAVE_PERIOD = 30f; //seconds

		[Inject]
		private void Construct(
			TextEditorModel model) {
			this.model = model;

			// Input is capped at 24000 characters.
			InputField.characterLimit = 24000;

			// This subscription must come before CurrentState is assigned below, or the first
			// state change would not fill the teacher text field.
			this.model.StateChangeEvent += OnStateChange;

			teacherCommentContainer.SetActive(ShowTeacherContainer);

			footer.SetActive(!ShowTeacherContainer);
			
			// The revision panel wins when both a revision and a comment exist; otherwise the
			// comment panel is shown.
			if (ShowTeacherContainer) {
				this.model.CurrentState = this.model.IsRevisionAvailable
					? TextEditorState.ShowRevision
					: TextEditorState.ShowComment;
			}

			ApplyStudentText();

			lightColorChanger.ChangeColor(LightColor);
			darkColorChanger.ChangeColor(DarkColor);
		}

		/// <summary>
		/// Each read runs both model commands again.
		/// </summary>
		private bool ShowTeacherContainer => model.IsRevisionAvailable || model.IsCommentAvailable;

		public Color32 LightColor {
			// The first computed colour is cached in the field. A field still equal to a default
			// Color32 counts as not yet computed.
			get {
				if (!lightColor.Equals(new Color32())) {
					return lightColor;
				}
				switch (model.ObjectType) {
				case WorldObjectType.Unique:
					lightColor = new Color32(255, 176, 102, 255);
					break;
				case WorldObjectType.Decoration:
					lightColor = new Color32(34, 211, 201, 255);
					break;
				case WorldObjectType.Npc:
					lightColor = new Color32(255, 179, 179, 255);
					break;
				default:
					lightColor = new Color32(34, 211, 201, 255);
					break;
				}
				return lightColor;
			}
		}

		public Color32 DarkColor {
			// Same caching and object-kind mapping as LightColor, with the darker shade of each
			// pair.
			get {
				if (!darkColor.Equals(new Color32())) {
					return darkColor;
				}
				switch (model.ObjectType) {
				case WorldObjectType.Unique:
					darkColor = new Color32(255, 123, 0, 255);
					break;
				case WorldObjectType.Decoration:
					darkColor = new Color32(20, 182, 182, 255);
					break;
				case WorldObjectType.Npc:
					darkColor = new Color32(233, 92, 92, 255);
					break;
				default:
					darkColor = new Color32(20, 182, 182, 255);
					break;
				}
				return darkColor;
			}
		}

		public event EventHandler AutoSaveTextEvent;

		/// <summary>
		/// nextActionTime starts one autosave period after Start, not after Construct.
		/// </summary>
		public void Start() {
			iconImage.sprite = model.Icon;
			nextActionTime = Time.time + AUTOSAVE_PERIOD;
			// On mobile, the input is focused only when no teacher panel is shown. On other
			// platforms it is always focused.
			if (PlatformDefinition.IS_MOBILE) {
				if (!ShowTeacherContainer) {
					InputField.Select();
					InputField.ActivateInputField();
				}
			} else {
				InputField.Select();
				InputField.ActivateInputField();
			}

			if (!PlatformDefinition.IS_MOBILE) {
				//This is done because the TeacherNotes is the only Grade feature that does not have an Input Field
				InputField.onDeselect.AddListener(OnInputLoseFocus);
			}

			//Wait for physics to initialize and set the caret at the end of the Student Text
			//https://answers.unity.com/questions/1396193/textmesh-input-field-caret-position.html
			StartCoroutine(PlaceCaretAtEnd());
		}

		/// <summary>
		/// This removes every onDeselect listener, including the refocus one added in Start.
		/// </summary>
		public void OnDestroy() {
			InputField.onDeselect.RemoveAllListeners();
		}

		/// <summary>
		/// Re-selects the input whenever it loses focus, so on desktop the field keeps keyboard
		/// focus.
		/// </summary>
		private void OnInputLoseFocus(string arg) {
			InputField.Select();
			InputField.ActivateInputField();
		}

		private IEnumerator PlaceCaretAtEnd() {
			yield return new WaitForFixedUpdate();
			// Passing false moves the caret to the end without extending a selection.
			InputField.MoveTextEnd(false); 
		}

		private void OnStateChange(object sender, EventArgs e) {
			// On mobile, showing a revision or comment drops input focus; ShowNone leaves the
			// field active.
			if (PlatformDefinition.IS_MOBILE && model.CurrentState != TextEditorState.ShowNone) {
				InputField.DeactivateInputField(false);
			}
			switch (model.CurrentState) {
			case TextEditorState.ShowRevision:
				teacherCommentTxtField.text = model.TeacherRevision;
				break;
			case TextEditorState.ShowComment:
				teacherCommentTxtField.text = model.TeacherComment;
				break;
			case TextEditorState.ShowNone:
				break;
			default:
				// Any state other than these three throws.
				throw new ArgumentOutOfRangeException();
			}
		}

		private void ApplyStudentText() {
			// When the entry has no student text, whatever the field already holds is left in
			// place.
			if (string.IsNullOrEmpty(model.StudentText)) { return; }

			InputField.text = model.StudentText;
		}

		/// <summary>
		/// nextActionTime steps forward by the period rather than resetting to the current time.
		/// Example: Start at t=5 sets it to 35; the first step past 35 fires and moves it to 65.
		/// Each step fires at most one event.
		/// </summary>
		private void FixedUpdate() {
			if (Time.time <= nextActionTime) { return; }
			nextActionTime += AUTOSAVE_PERIOD;

			AutoSaveTextEvent?.Invoke(this, EventArgs.Empty);
		}
	}

}
