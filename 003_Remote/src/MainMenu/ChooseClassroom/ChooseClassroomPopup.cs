/*
 * Shows a popup window that switches its content between the classroom list and classroom-code
 * entry, driven by the shared ChooseClassroomModel state. Each state change updates the header,
 * disables the close button, and asks the PopupContentSwitcher for the matching controller. When
 * the switch finishes, the close button is re-enabled only if a current classroom exists. The
 * ClassroomSelected state marks the choice as confirmed and hides the window. The hide handler
 * then runs ChangeClassroomCommand with the model's chosen classroom, but only if the list
 * controller is active.
 */
using System;
using I2.Loc;
using MainMenu.ChooseClassroom.Controller;
using RSG;
using UI;
using UI.Behaviors;
using UnityEngine;
using UnityEngine.UI;
using Users.Interfaces;
using Utils.UI;
using Zenject;

namespace MainMenu.ChooseClassroom {
	public class ChooseClassroomPopup : SingleUseUIWindow {

		[SerializeField]
		private CanvasGroup closeButton;
		[SerializeField]
		private TMPro.TextMeshProUGUI headerText;

		private Commands.ChangeClassroomCommand changeClassroomCommand;
		private ChooseClassroomController chooseClassroomController;
		private IClassroomManager classroomManager;
		/// <summary>
		/// Set only on ClassroomSelected and cleared in OnViewHidden. Closing with the close button
		/// therefore leaves the classroom unchanged.
		/// </summary>
		private bool isConfirmed;
		private ChooseClassroomModel model;
		private PopupContentSwitcher popupSwitcher;
		private IUIManager uiManager;

		/// <summary>
		/// A one-shot flag: the first EnableCloseButton call consumes it and hides the close
		/// button.
		/// </summary>
		public bool IsInitialSelection { get; set; }

		#region Unity Lifecycle
		void Start() {
			WindowClosed += OnViewHidden;
		}

		void OnDestroy() {
			classroomManager.ClassroomChangedEvent -= OnClassroomChangedEvent;
			model.StateChangeEvent -= OnStateChanged;
		}
		#endregion

		#region Class Factory
		public class Factory : PlaceholderFactory<ChooseClassroomPopup> {
			[Inject]
			public Factory() { }
		}
		#endregion

		#region Class Dependencies
		[Inject]
		public void Construct(ChooseClassroomController chooseClassroomController, Controller.MainMenuClassroomCodeController classroomCodeController, PopupContentSwitcher switcher, ChooseClassroomModel model, IUIManager uiManager, Commands.ChangeClassroomCommand changeClassroomCommand, IClassroomManager classroomManager) {
			popupSwitcher = switcher;
			// Both ClassroomAdded and ChooseClassroom show the list controller. ClassroomAdded
			// also forces that controller to rebuild its view.
			popupSwitcher.AddStateControllerPair(ChooseClassroomModel.ChooseClassroomState.ClassroomAdded, chooseClassroomController);
			popupSwitcher.AddStateControllerPair(ChooseClassroomModel.ChooseClassroomState.ChooseClassroom, chooseClassroomController);
			popupSwitcher.AddStateControllerPair(ChooseClassroomModel.ChooseClassroomState.ClassroomCode, classroomCodeController);
			closeButton.GetComponent<Button>().onClick.AddListener(Hide);

			this.chooseClassroomController = chooseClassroomController;
			this.changeClassroomCommand = changeClassroomCommand;
			this.uiManager = uiManager;
			this.model = model;
			this.classroomManager = classroomManager;

			this.classroomManager.ClassroomChangedEvent += OnClassroomChangedEvent;
			this.model.StateChangeEvent += OnStateChanged;

			// If reading the current classroom throws NullReferenceException, the popup starts
			// with no chosen classroom.
			try {
				model.ChosenClassroom = this.classroomManager.CurrentClassroom;
			} catch (NullReferenceException) {
				model.ChosenClassroom = null;
			}
		}
		#endregion

		#region Event Handlers
		private void OnStateChanged(object sender, ChooseClassroomModel.ChooseClassroomState state) {
			switch (state) {
				case ChooseClassroomModel.ChooseClassroomState.ChooseClassroom:
					headerText.text = LocalizationManager.GetTranslation("401_group_popup_header");
					break;
				case ChooseClassroomModel.ChooseClassroomState.ClassroomCode:
					headerText.text = LocalizationManager.GetTranslation("401_join_group_header");
					break;
				case ChooseClassroomModel.ChooseClassroomState.ClassroomSelected:
					isConfirmed = true;
					Hide();
					// Returns before the content switch, so the list stays in place while the
					// window hides and OnViewHidden applies the choice.
					return;
				case ChooseClassroomModel.ChooseClassroomState.ClassroomAdded:
					// The list view is rebuilt so that a classroom just joined by code appears in
					// it.
					chooseClassroomController.IsResetRequired = true;
					headerText.text = LocalizationManager.GetTranslation("401_group_popup_header");
					break;
				default:
					break;
			}

			// Disabled while the content switches, so the popup cannot close mid-transition.
			EnableCloseButton(false);

			popupSwitcher.ChangeState(state).Then(() =>
			{
				EnableCloseButton(classroomManager.CurrentClassroom != null);
			}).Catch(Debug.LogException);
		}

		public void Hide() {
			uiManager.HideWindow(this);
		}

		public void Show() {
			uiManager.ShowWindow(this);
			model.CurrentState = ChooseClassroomModel.ChooseClassroomState.ChooseClassroom;
		}

		private void OnClassroomChangedEvent(object sender, EventArgs e) {
			EnableCloseButton(classroomManager.CurrentClassroom != null);
		}

		private void EnableCloseButton(bool isEnabled) {
			// On the initial selection the button is deactivated instead of dimmed, and nothing
			// here reactivates it.
			if (IsInitialSelection) {
				closeButton.gameObject.SetActive(false);
				IsInitialSelection = false;
				return;
			}
			closeButton.interactable = isEnabled;
			closeButton.blocksRaycasts = isEnabled;
			// A disabled button stays visible at 40% opacity and ignores clicks and raycasts.
			closeButton.alpha = isEnabled ? 1f : .4f;
		}

		private void OnViewHidden(object sender, EventArgs e) {
			// Proceeds only for a confirmed choice made on the list page. Any other hide is
			// ignored.
			if (popupSwitcher.CurrentController != chooseClassroomController || !isConfirmed) {
				return;
			}
			isConfirmed = false;
			changeClassroomCommand.Classroom = model.ChosenClassroom;
			changeClassroomCommand.Execute();
			// Runs after the command, so the switcher holds no controller when the popup opens
			// again.
			popupSwitcher.ClearController();
		}
		#endregion
	}
}
