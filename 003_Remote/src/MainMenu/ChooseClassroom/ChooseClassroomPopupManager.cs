/*
 * Creates the classroom popup lazily, shares one instance, and shows it at construction when the
 * user still needs to pick a classroom.
 */
using Users.Interfaces;
using UnityEngine;

namespace MainMenu.ChooseClassroom {
	public class ChooseClassroomPopupManager {
		private ChooseClassroomPopup chooseClassroomPopup;
		private readonly IClassroomManager classroomManager;
		private readonly ChooseClassroomPopup.Factory classroomPopupFactory;
		private readonly IPlayer player;

		public ChooseClassroomPopupManager(IClassroomManager classroomManager, ChooseClassroomPopup.Factory classroomPopupFactory, IPlayer player) {
			this.classroomManager = classroomManager;
			this.classroomPopupFactory = classroomPopupFactory;
			this.player = player;

			Initialize();
		}
		/// <summary>
		/// The first access creates the popup, and later calls reuse the same instance.
		/// </summary>
		private ChooseClassroomPopup ClassroomPopup
		{
			get
			{
				if (chooseClassroomPopup == null)
				{
					chooseClassroomPopup = classroomPopupFactory.Create();
				}
				return chooseClassroomPopup;
			}
		}
		private void Initialize()
		{
			// Skipped if a classroom was already selected, or if a student has zero classrooms. A
			// non-student with zero classrooms still gets the popup.
			if (classroomManager.HasUserSelectedClassroom ||
				player is IStudent && classroomManager.ClassroomCount == 0)
			{
				return;
			}

			// Marks this first showing so the popup hides its close button and a choice is
			// required.
			ClassroomPopup.IsInitialSelection = true;
			ShowPopup();
		}

		public void ShowPopup() {
			ClassroomPopup.Show();
		}
	}
}
