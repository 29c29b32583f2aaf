/*
 * Lists the given classrooms as buttons and offers a confirm button and an add-classroom button.
 * Clicks are turned into events for ChooseClassroomController. The confirm button is enabled only
 * while the model has a chosen classroom, and it follows model changes through
 * ChosenClassroomChangedEvent. Buttons are built in Start from the list injected at creation, and
 * an empty list shows the no-classroom panel instead. Show and Hide are handed to the content
 * displayer, which Construct initializes with this GameObject.
 */
using System;
using System.Collections.Generic;
using Commands;
using MainMenu.ChooseClassroom.Controller;
using RSG;
using UI.UIElements.Buttons;
using UnityEngine;
using UnityEngine.UI;
using Users;
using Users.Interfaces;
using Utils.UI;
using Zenject;

namespace MainMenu.ChooseClassroom.View {
	public class ChooseClassroomView : MonoBehaviour {
		[SerializeField]
		private Transform btnContainer;
		[SerializeField]
		private Button confirmButton;
		[SerializeField]
		private GameObject noClassroomPanel;
		[SerializeField]
		private Button addClassroomButton;

		private ClassroomButton.Factory btnFactory;
		private IList<IClassroom> classrooms;
		private EnableDisableButtonCommand confirmBtnEnableDisableCmd;
		/// <summary>
		/// Tracks the created buttons so OnDestroy can unsubscribe from each one.
		/// </summary>
		private readonly System.Collections.Generic.List<ClassroomButton> classroomButtons = new System.Collections.Generic.List<ClassroomButton>();
		private IDisplayPopupContent contentDisplayer;
		private ChooseClassroomModel model;

		/// <summary>
		/// The factory's parameter is the classroom list injected into Construct.
		/// </summary>
		public class Factory : PlaceholderFactory<IList<IClassroom>, ChooseClassroomView> {
			[Inject]
			public Factory() { }
		}

		public event EventHandler<IClassroom> ClassroomSelected;
		public event EventHandler AddClassroomClickEvent;
		public event EventHandler ConfirmClassroomClickEvent;

		[Inject]
		void Construct(ClassroomButton.Factory btnFactory, IList<IClassroom> classrooms, IDisplayPopupContent contentDisplayer, EnableDisableButtonCommand.Factory commandFactory, ChooseClassroomModel model, IUser user) {
			this.btnFactory = btnFactory;

			this.contentDisplayer = contentDisplayer;
			this.contentDisplayer.Initialize(gameObject);
			this.classrooms = classrooms;
			this.model = model;
			confirmBtnEnableDisableCmd = commandFactory.Create(confirmButton, false);
			// Sets the starting state from any classroom the model already holds, for example one
			// preselected by the popup.
			EnableConfirmButton(model.ChosenClassroom != null);
			model.ChosenClassroomChangedEvent += OnChosenClassroomChangedEvent;
			confirmButton.onClick.AddListener(() => { ConfirmClick(); });
			addClassroomButton.onClick.AddListener(() => { AddClassroomClickEvent?.Invoke(this, EventArgs.Empty); });
			// Users of type Manager cannot add a classroom, so the button is hidden.
			if (user is Manager) {
				addClassroomButton.gameObject.SetActive(false);
			}
		}

		public Button ConfirmButton
		{
			get { return confirmButton; }
		}

		void OnDestroy() {
			model.ChosenClassroomChangedEvent -= OnChosenClassroomChangedEvent;
			foreach (var b in classroomButtons) {
				b.Clicked -= OnClicked;
			}
		}

		private void OnChosenClassroomChangedEvent(object sender, IClassroom e) {
			EnableConfirmButton(model.ChosenClassroom != null);
		}

		private void OnClicked(object sender, IClassroom e) {
			ClassroomSelected?.Invoke(this, e);
		}

		/// <summary>
		/// Runs after injection, so the classroom list is already available.
		/// </summary>
		void Start() {
			CreateClassroomBtns();
		}

		public void ConfirmClick() {
			ConfirmClassroomClickEvent?.Invoke(this, EventArgs.Empty);
		}

		private void CreateClassroomBtns() {
			// An empty list shows only the no-classroom panel, and no buttons or subscriptions are
			// created.
			if (classrooms.Count == 0) {
				noClassroomPanel.SetActive(true);
				return;
			}
			noClassroomPanel.SetActive(false);
			foreach (var classroom in classrooms) {
				ClassroomButton button = btnFactory.Create(classroom);
				// Passing false keeps the button's local layout values instead of its world
				// position.
				button.transform.SetParent(btnContainer, false);
				classroomButtons.Add(button);
				button.Clicked += OnClicked;
			}
		}

		public IPromise Show() {
			return contentDisplayer.Show();
		}

		public IPromise Hide() {
			return contentDisplayer.Hide();
		}

		public void EnableConfirmButton(bool enable) {
			// The flag must be set before Execute, since Execute applies the state it holds.
			confirmBtnEnableDisableCmd.IsEnabling = enable;
			confirmBtnEnableDisableCmd.Execute();
		}
	}
}
