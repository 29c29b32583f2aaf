/*
 * Main-menu element that shows one classmate's challenges. The needToReinit flag decides whether
 * Show rebuilds the view or just reactivates it. It is set when the classmate changes and when the
 * cache is cleared. A classmate can also be chosen by a deep link carrying a user id from the
 * current classroom.
 */
using System;
using System.Linq;
using MainMenu.Commands;
using MainMenu.Controllers;
using UI.Navigation;
using Users;
using Users.Interfaces;
using Zenject;

namespace MainMenu.Elements.ClassmateElement
{
    public class ClassmateElementController : BaseScreenController, IMainMenuElement, IAsyncNavElement
    {
        public const string CLASSMATE_CHALLENGES_LINK = "ClassmateChallenges";
        private readonly IClassroomManager classroomManager;

        //Commands
        private readonly ClearNavCacheCommand clearCacheCommand;
        private readonly ClassmateViewFactory viewFactory;
        private IUser classmate;
        /// <summary>
        /// Starts true, so the first Show always builds a view.
        /// </summary>
        private bool needToReinit = true;
        private ClassmateViewBase view;

        public ClassmateElementController(ClassmateViewFactory viewFactory,
            ClearNavCacheCommand clearCacheCommand, IClassroomManager classroomManager)
        {
            this.viewFactory = viewFactory;
            this.clearCacheCommand = clearCacheCommand;
            this.classroomManager = classroomManager;
        }

        public IUser Classmate
        {
            set
            {
                // Assigning the same user again keeps the existing view without a rebuild.
                if (value == classmate)
                {
                    return;
                }

                classmate = value;
                needToReinit = true;
            }
        }

        public void Hide()
        {
            if (view == null)
            {
                return;
            }

            view.gameObject.SetActive(false);
            Hidden();
        }

        public void Show()
        {
            if (needToReinit)
            {
                InitView();
            }
            else
            {
                view.gameObject.SetActive(true);
                Shown();
            }
        }

        /// <summary>
        /// The old view is destroyed before the replacement is created. A null classmate reaches
        /// ClassmateViewCustomFactory, which throws ArgumentException.
        /// </summary>
        public void InitView()
        {
            ClearView();
            view = viewFactory.Create(classmate);
            needToReinit = false;
            Shown();
        }

        public bool IsViewActive()
        {
            return view != null && view.gameObject.activeSelf;
        }

        /// <summary>
        /// Re-reads the classmate from the current classroom's student list by ID. If that record
        /// is a different object, the setter flags a rebuild. If the classmate is no longer listed,
        /// the old object is kept.
        /// </summary>
        public override void ClearCache()
        {
            if (classmate != null)
            {
                var classmateRefeshed = classroomManager.CurrentClassroom.Students
                    .FirstOrDefault(x => x.ID == classmate.ID);

                if (classmateRefeshed != null)
                {
                    Classmate = classmateRefeshed;
                }
            }

            if (view == null)
            {
                return;
            }

            // Flagged before the command runs, so a view that was hidden is rebuilt on its next
            // Show; a visible one is rebuilt by the command itself.
            needToReinit = true;
            clearCacheCommand.Setup(this, view);
            clearCacheCommand.Execute();
        }

        #region IMainMenuElement

        public MainMenuSections MenuSection
        {
            get { return MainMenuSections.ClassmateChallenge; }
        }

        public string DeepLinkTag
        {
            get { return CLASSMATE_CHALLENGES_LINK; }
        }

        /// <summary>
        /// For a link segment "42", the number 42 is passed to CurrentClassroom.GetUser.
        /// Non-numeric text makes int.Parse throw FormatException, and an unknown number throws
        /// ArgumentException.
        /// </summary>
        public void ProcessDeepLink(string link)
        {
            var classroomId = int.Parse(link);
            var user = classroomManager.CurrentClassroom.GetUser(classroomId);

            if (user == null)
            {
                throw new ArgumentException("The link provided is invalid", "link");
            }

            Classmate = user;
        }

        #endregion

        /// <summary>
        /// Also nulls the field, so Hide and IsViewActive treat the element as having no view.
        /// </summary>
        private void ClearView()
        {
            if (view == null)
            {
                return;
            }

            UnityEngine.Object.Destroy(view.gameObject);
            view = null;
        }
    }
}
