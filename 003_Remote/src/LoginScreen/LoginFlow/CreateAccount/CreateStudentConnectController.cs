/*
 * Drives the classroom-code step of student sign-up by wrapping its view in a
 * ClassroomCodeController and turning that controller's events into popup state changes. A
 * verified classroom is stored in the shared CreateAccountModel. Confirming it moves the popup to
 * the display-name step, going back defers to LoginPopupModel.GoBack, and the view's create-group
 * button switches to teacher sign-up. Handlers are attached after the base Show promise resolves
 * and removed in Hide.
 */
using System;
using LoginScreen.LoginFlow.ClassroomCode;
using Remote.WebServices.Responses.MixedEntities;
using RSG;
using Zenject;

namespace LoginScreen.LoginFlow.CreateAccount
{
    public class CreateStudentConnectController : BaseLoginController<CreateStudentConnectView, BaseLoginView.Factory<CreateStudentConnectView>>,
        IPopupContentController
    {
        private readonly CreateAccountModel createAccountModel;
        private readonly ClassroomCodeController.Factory classRoomControllerFactory;
        private readonly LoginPopupModel model;
        private ClassroomCodeController classroomCodeController;

        public CreateStudentConnectController(BaseLoginView.Factory<CreateStudentConnectView> viewFactory,
            LoginPopupModel model,
            CreateAccountModel createAccountModel,
            ClassroomCodeController.Factory classRoomControllerFactory) : base(viewFactory)
        {
            this.model = model;
            this.createAccountModel = createAccountModel;
            this.classRoomControllerFactory = classRoomControllerFactory;
        }

        public override IPromise Show()
        {
            // When a view already exists and no classroom has been stored yet, the code field is
            // emptied so an unverified code from an earlier visit is not left in place.
            if (view != null && createAccountModel.Classroom == null)
            {
                view.ClassroomCode = string.Empty;
            }
            return base.Show().Then(() =>
            {
                // The inner controller is created once for this view and reused on every later
                // show.
                if (classroomCodeController == null)
                {
                    classroomCodeController = classRoomControllerFactory.Create(view);
                }
                // These subscriptions are added on every show, and Hide removes the three
                // classroom-controller handlers so they do not pile up across shows.
                classroomCodeController.GoBackEvent += OnGoBack;
                classroomCodeController.ClassroomVerifiedEvent += OnClassroomVerified;
                classroomCodeController.ClassroomConfirmedEvent += OnClassroomConfirmed;
                view.CreateGroupEvent += OnCreateGroup;
                classroomCodeController.Show();
            });
        }

        public override IPromise Hide()
        {
            classroomCodeController.Hide();
            classroomCodeController.GoBackEvent -= OnGoBack;
            classroomCodeController.ClassroomVerifiedEvent -= OnClassroomVerified;
            classroomCodeController.ClassroomConfirmedEvent -= OnClassroomConfirmed;
            return base.Hide();
        }

        private void OnCreateGroup(object sender, EventArgs e)
        {
            model.CurrentState = LoginPopupModel.LoginPopupState.CreateAccount_Teacher;
        }
        private void OnClassroomConfirmed(object sender, EventArgs e)
        {
            model.CurrentState = LoginPopupModel.LoginPopupState.CreateAccount_Student_DisplayName;
        }

        /// <summary>
        /// This only records the classroom; moving on waits for the separate confirm event.
        /// </summary>
        private void OnClassroomVerified(object sender, VerifyClassroomResponse e)
        {
            createAccountModel.Classroom = e;
        }

        private void OnGoBack(object sender, EventArgs e)
        {
            model.GoBack();
        }
    }
}
