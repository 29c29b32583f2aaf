/*
 * Runs the join-by-code page. One ClassroomCodeView is kept, while each Show creates a new
 * ClassroomCodeController for it and subscribes to its events. Hide unsubscribes from that same
 * controller, so Show must run before Hide. A verified response is stored on the model, and
 * confirming it runs AddToClassCommand, then reloads the classrooms, then sets ClassroomAdded.
 * Going back sets the ChooseClassroom state.
 */
using System;
using Commands;
using Events;
using I2.Loc;
using LoginScreen.LoginFlow;
using LoginScreen.LoginFlow.ClassroomCode;
using Remote.WebServices.Responses.MixedEntities;
using RSG;
using UI;
using UI.UIElements.Popup;
using UnityEngine;
using Users.Interfaces;
using Utils;
using Zenject;
using static MainMenu.ChooseClassroom.ChooseClassroomModel;

namespace MainMenu.ChooseClassroom.Controller {
	public class MainMenuClassroomCodeController : IPopupContentController {
		private readonly Commands.AddToClassCommand addToClassCommand;
		private readonly ClassroomCodeController.Factory classRoomControllerFactory;
		private readonly IClassroomManager classroomManager;
		private readonly ChooseClassroomModel model;
		private readonly IUIManager uiManager;
		private readonly ClassroomCodeView.Factory viewFactory;
		private ClassroomCodeController classroomCodeController;
		private ClassroomCodeView view;

		public MainMenuClassroomCodeController(ClassroomCodeView.Factory viewFactory, ChooseClassroomModel model, IClassroomManager classroomManager,
				ClassroomCodeController.Factory classRoomControllerFactory, Commands.AddToClassCommand addToClassCommand, IUIManager uiManager) {
			this.viewFactory = viewFactory;
			this.model = model;
			this.classroomManager = classroomManager;
			this.classRoomControllerFactory = classRoomControllerFactory;
			this.addToClassCommand = addToClassCommand;
			this.uiManager = uiManager;
		}

		public IPromise Show() {

			if (view == null) {
				view = viewFactory.Create();
			}

			// Each Show creates a new controller, and Hide unsubscribes from the current one so
			// handlers are not doubled.
			classroomCodeController = classRoomControllerFactory.Create(view);
			classroomCodeController.GoBackEvent += OnGoBack;
			classroomCodeController.ClassroomVerifiedEvent += OnClassroomVerified;
			classroomCodeController.ClassroomConfirmedEvent += OnClassroomConfirmed;

			view.Show();
			return classroomCodeController.Show();
		}

		public IPromise Hide() {
			classroomCodeController.GoBackEvent -= OnGoBack;
			classroomCodeController.ClassroomVerifiedEvent -= OnClassroomVerified;
			classroomCodeController.ClassroomConfirmedEvent -= OnClassroomConfirmed;
			if (view != null) {
				view.Hide();
			}
			return classroomCodeController.Hide();
		}

		private void OnClassroomConfirmed(object sender, EventArgs e) {
			// Uses the response stored by OnClassroomVerified, so verification must happen before
			// confirmation.
			addToClassCommand.Classroom = model.VerifyClassroomResponse;
			addToClassCommand.Execute()
				.Then(() => {
					// Reloads the classroom list (argument true) before setting ClassroomAdded,
					// which prompts the list page to rebuild.
					return classroomManager.GetMyClassrooms(true);
				}).Then((classrooms) => {
					model.CurrentState = ChooseClassroomState.ClassroomAdded;
				}).Catch((exception) => {
					var errorString = "";
					// InvalidOperationException is ignored without any message.
					if (exception is System.InvalidOperationException) {
						return;
					}
					if (exception is WebRequestException) {
						var webException = exception as WebRequestException;
						// Only the "ALREADY_EXIST" error type gets a message. Every other failure
						// leaves errorString empty, so nothing is shown.
						if (webException.ErrorType == "ALREADY_EXIST") {
							errorString += LocalizationManager.GetTranslation("join_classroom_already_exist");
						}
					}

					if (!string.IsNullOrEmpty(errorString)) {
						uiManager.ShowBigBearPopUp(errorString, BearPopUp.BearType.OldAnimated);
					}
				});
		}

		private void OnClassroomVerified(object sender, VerifyClassroomResponse e) {
			model.VerifyClassroomResponse = e;
		}

		private void OnGoBack(object sender, EventArgs e) {
			model.CurrentState = ChooseClassroomState.ChooseClassroom;
		}
	}
}
