/*
 * Lists the current classroom's members as classmate buttons under a container. Injection stores
 * its dependencies, sets the group name and canvas camera, hides both labels and starts loading
 * challenges. Once they load, CreateAllBoxes either shows a localized notice or builds the
 * buttons. Its promise resolves when every button has loaded and waited one end of frame.
 */
using System.Collections.Generic;
using System.Linq;
using Commands.PromiseCommands;
using Database.Rules;
using I2.Loc;
using RSG;
using TMPro;
using UI.UIElements.Challenges;
using UI.UIElements.Popup;
using Users;
using Users.Interfaces;
using UnityEngine;
using Utils;
using Utils.Timer;
using Zenject;

namespace MainMenu.Elements.MyClassroom
{
	public class MyClassroomView : MonoBehaviour
	{
		[SerializeField] private GameObject contStudent;
		[SerializeField] private TextMeshProUGUI titleTextField;
		[SerializeField] private TextMeshProUGUI noStudentTextField;
		[SerializeField] private TextMeshProUGUI groupNameField;
		
		private IChallengeManager challengeManager;
		private ClassmateBtn.Factory classMateBtnFactory;
		private IClassroomManager classroomManager;
		private IUser loggedInUser;
		private IManager manager;
		private bool shouldReloadBoxes;
		private IList<Student> students;
		private ITimer timer;


		public void OnEnable()
		{
			if (shouldReloadBoxes)
			{
				challengeManager.GetChallenges().Then(challenges => CreateAllBoxes()).Catch(Debug.LogException);
			}
		}

		[Inject]
		void Construct(IClassroom classroom, ClassmateBtn.Factory classMateBtnFactory,
			IClassroomManager classroomManager, IUser loggedInUser, ITimer timer,  Camera mainCamera, IChallengeManager challengeManager
		)
		{
			this.classMateBtnFactory = classMateBtnFactory;
			this.loggedInUser = loggedInUser;
			this.classroomManager = classroomManager;
			this.timer = timer;
			this.challengeManager = challengeManager;
			students = classroom.Students;
			manager = classroom.Manager;

			groupNameField.text = classroomManager.CurrentClassroom.Name;

			GetComponent < Canvas >().worldCamera = mainCamera;

			titleTextField.gameObject.SetActive(false);
			noStudentTextField.gameObject.SetActive(false);

			// The promise from CreateAllBoxes is not passed on; failures in either step are only
			// logged.
			challengeManager.GetChallenges().Then(challenges => CreateAllBoxes()).Catch(Debug.LogException);
		}

		private IPromise CreateAllBoxes()
		{
			if (classroomManager.CurrentClassroom.ClassroomStatus !=
				ClassroomStatus.CONFIRMED)
			{
				// An unconfirmed classroom shows only a notice and leaves shouldReloadBoxes
				// unchanged.
				return ShowNoStudents("my_classroom_need_confirm");
			}

			shouldReloadBoxes = false;
			IList <IPromise> promises = new List < IPromise >();
			// Students with no completed challenge of this classroom sort after those with at
			// least one (false before true), then by display name. A completion counts only if its
			// challenge ID is in challengeManager.Challenges and that challenge's ClassroomID
			// matches the current classroom. For example, Zoe with one such completion comes
			// before Ann with none.
			List < Student > orderedStudents = 
				students.OrderBy(x=> x.UserChallenges.Where(y=>y.UserChallengeState == Constants.UserChallengeStates.COMPLETED).Count(y=> challengeManager.Challenges.ContainsKey(y.ChallengeID) && challengeManager.Challenges[y.ChallengeID]?.ClassroomID == classroomManager.CurrentClassroom.ID) == 0)
					.ThenBy(x=>x.DisplayName).ToList();

			// Only a manager gets the empty-class notice; anyone else still gets the title and the
			// manager's button.
			if (orderedStudents.Count == 0 && loggedInUser.IsManager)
			{
				return ShowNoStudents("teacher_mode_classroom_empty");
			}

			titleTextField.text =
				LocalizationManager.GetTranslation(
					loggedInUser.IsManager ? "teacher_mode_classroom_title" : "Choose_friend");
			titleTextField.gameObject.SetActive(true);

			// Tests for the concrete Manager type, not IsManager; every other user gets the
			// classroom manager's button, created before the students' buttons.
			if (!(loggedInUser is Manager))
			{
				promises.Add(CreateManagerButton());
			}

			foreach (Student student in orderedStudents)
			{
				// The logged-in user gets no button of their own.
				if (student.ID == loggedInUser.ID)
				{
					continue;
				}

				ClassmateBtn classmateBtn = classMateBtnFactory.Create(student);
				classmateBtn.transform.SetParent(contStudent.transform, worldPositionStays: false);
				// Each button's promise resolves after it loads and one further end-of-frame wait.
				promises.Add( classmateBtn.Load().Then(() => timer.WaitForEndOfFrame()));
			}

			// Resolves once every button is ready and rejects if any load fails.
			return Promise.All(promises);
		}

		private IPromise CreateManagerButton()
		{
			ClassmateBtn classmateBtn = classMateBtnFactory.Create(manager);
			classmateBtn.transform.SetParent(contStudent.transform, false);
			return classmateBtn.Load().Then(() => timer.WaitForEndOfFrame());
		}

		private IPromise ShowNoStudents(string localizationKey)
		{
			noStudentTextField.gameObject.SetActive(true);
			noStudentTextField.text = LocalizationManager.GetTranslation(localizationKey);
			// Resolves at once, so callers treat the notice path like the button path.
			return PromiseUtil.Resolve();
		}

		public class Factory : PlaceholderFactory < IClassroom, MyClassroomView >
		{
		}
	}
}
