/*
 * Supplies the classroom list page for the popup switcher. The first Show fetches the user's
 * classrooms and builds the view, and later calls reuse it unless IsResetRequired forces a
 * rebuild. View events become model changes: selecting sets the chosen classroom, confirming sets
 * ClassroomSelected, and the add button sets ClassroomCode.
 */
using System;
using System.Collections.Generic;
using Events;
using I2.Loc;
using MainMenu.ChooseClassroom.View;
using LoginScreen.LoginFlow;
using RSG;
using UI;
using UnityEngine;
using Users.Interfaces;
using Utils;
using Zenject;

namespace MainMenu.ChooseClassroom.Controller {
	public class ChooseClassroomController : IPopupContentController {
		private readonly IClassroomManager classroomManager;
		private readonly ChooseClassroomModel model;
		private readonly IUIManager uiManager;
		private readonly ChooseClassroomView.Factory viewFactory;
		private ChooseClassroomView view;

		[Inject]
		public ChooseClassroomController(ChooseClassroomView.Factory viewFactory, ChooseClassroomModel model, IClassroomManager classroomManager, IUIManager uiManager) {
			this.viewFactory = viewFactory;
			this.model = model;
			this.classroomManager = classroomManager;
			this.uiManager = uiManager;
		}

		/// <summary>
		/// Set when a classroom was added; the next Show discards the current view.
		/// </summary>
		public bool IsResetRequired { get; set; }

		public IPromise Hide() {
			if (view != null) {
				view.Hide();
			}
			return PromiseUtil.Resolve();
		}

		public IPromise Show() {
			if (IsResetRequired) {
				IsResetRequired = false;
				// Destroying the view makes InitView fetch the list again and build a new view.
				UnityEngine.Object.Destroy(view.gameObject);
				view = null;
			}

			if (view != null) {
				return view.Show();
			}

			return InitView();
		}

		private IPromise InitView() {
			return classroomManager.GetMyClassrooms(false)
				.Then((IList<IClassroom> classrooms) => {
				// The fetched list goes to the view factory, which injects it into the view's
				// Construct.
				view = viewFactory.Create(classrooms);
				view.AddClassroomClickEvent += OnAddClassroomClick;
				view.ConfirmClassroomClickEvent += OnConfirmClassroomClick;
				view.ClassroomSelected += OnClassroomSelected;
			}).Then(() => {
				return view.Show();
			}).Catch(Debug.LogException);
		}

		private void OnClassroomSelected(object sender, IClassroom e) {
			try {
				model.ChosenClassroom = e;
			} catch (ClassroomOverflowException) {
				uiManager.ShowErrorMessage(LocalizationManager.GetTranslation("Error_SeatOverflow"), WebExceptionButtons.Close);
			}
		}

		private void OnConfirmClassroomClick(object sender, EventArgs e) {
			model.CurrentState = ChooseClassroomModel.ChooseClassroomState.ClassroomSelected;
		}

		private void OnAddClassroomClick(object sender, EventArgs e) {
			model.CurrentState = ChooseClassroomModel.ChooseClassroomState.ClassroomCode;
		}
	}
}
