/*
 * Drives the login step shown to a user with no classroom, handing code entry on its view to a
 * ClassroomCodeController and reacting to what that controller reports. A verified classroom is
 * kept in the LoginPopupModel. Confirming it adds the logged-in user to that classroom, refreshes
 * the classrooms and moves the popup to LoginSuccess. Going back defers to the model, and the
 * portfolio button finishes the login with a portfolio deeplink. Subscriptions are made once the
 * base Show resolves and are removed in Hide.
 */
using UI;
using Zenject;
using System;
using MainMenu.Commands;
using Remote;
using Remote.WebServices.Responses.MixedEntities;
using RSG;
using UI.UIElements.Popup;
using Users;
using Users.Interfaces;
using Utils;
using UnityEngine;

namespace LoginScreen.LoginFlow.ClassroomCode
{
    public class NoClassroomCodeController : BaseLoginController<NoClassroomCodeView, BaseLoginView.Factory<NoClassroomCodeView>>, IPopupContentController
    {
        private readonly AddToClassCommand.Factory addToClassCommandFactory;
        private readonly ClassroomCodeController.Factory classRoomControllerFactory;
        private readonly LoginScreenModel loginScreenModel;
        private readonly LoginPopupModel model;
        private readonly IUIManager uiManager;

        /// <summary>
        /// Created anew on each Show, with this controller's view as its IClassroomCodeView.
        /// </summary>
        private ClassroomCodeController classroomCodeController;

        public NoClassroomCodeController(BaseLoginView.Factory<NoClassroomCodeView> viewFactory, LoginPopupModel model,
            ClassroomCodeController.Factory classRoomControllerFactory, AddToClassCommand.Factory addToClassCommandFactory, IUIManager uiManager, LoginScreenModel loginScreenModel)
            : base(viewFactory)
        {
            this.addToClassCommandFactory = addToClassCommandFactory;
            this.model = model;
            this.classRoomControllerFactory = classRoomControllerFactory;
            this.uiManager = uiManager;
            this.loginScreenModel = loginScreenModel;
        }

        public override IPromise Show()
        {
            // Wiring waits for the base Show to resolve; Hide expects that wiring done, as it
            // dereferences classroomCodeController.
            return base.Show().Then(() =>
            {
                view.GoToPortfolioClicked += ViewOnGoToPortfolioClicked;
                classroomCodeController = classRoomControllerFactory.Create(view);
                classroomCodeController.GoBackEvent += OnGoBack;
                classroomCodeController.ClassroomVerifiedEvent += OnClassroomVerified;
                classroomCodeController.ClassroomConfirmedEvent += OnClassroomConfirmed;
                classroomCodeController.Show();
            });
        }

        public override IPromise Hide()
        {
            // Unsubscribes every handler added in Show before hiding the sub-controller and then
            // the view.
            view.GoToPortfolioClicked -= ViewOnGoToPortfolioClicked;
            classroomCodeController.GoBackEvent -= OnGoBack;
            classroomCodeController.ClassroomVerifiedEvent -= OnClassroomVerified;
            classroomCodeController.ClassroomConfirmedEvent -= OnClassroomConfirmed;
            classroomCodeController.Hide();
            return base.Hide();
        }

        private void ViewOnGoToPortfolioClicked(object sender, EventArgs e)
        {
            // Finishes the login as successful and stores "Portfolio" as the main menu deeplink.
            model.CurrentState = LoginPopupModel.LoginPopupState.LoginSuccess;
            loginScreenModel.MainMenuDeepLink = "Portfolio"; // Deeplink to Portfolio
        }

        private void OnClassroomConfirmed(object sender, EventArgs e)
        {
            // Uses the classroom stored by OnClassroomVerified, so a code must have been verified
            // first.
            var command = addToClassCommandFactory.Create(model.LoggedInUser);
            command.Classroom = model.Classroom;
            command.Execute().Then(() =>
                {
                    // Refreshes through the ClassroomManager that the login command stored on the
                    // LoginScreenModel.
                    return loginScreenModel.ClassroomManager.GetMyClassrooms(true);
                })
                .Then((classrooms) =>
                {
                    // The success state is set only after the classroom list has been fetched.
                    model.CurrentState = LoginPopupModel.LoginPopupState.LoginSuccess;
                }).Catch((exception) =>
                {
                    var errorMessage = "";
                    // Every failure is logged; only ALREADY_EXIST web errors also show a popup.
                    Debug.LogException(exception);
                    if (exception is InvalidOperationException)
                    {
                        // An InvalidOperationException ends handling after logging, with no popup.
                        return;
                    }
                    if (exception is Events.WebRequestException webException && webException.ErrorType == "ALREADY_EXIST")
                    {
                        errorMessage = I2.Loc.LocalizationManager.GetTranslation("join_classroom_already_exist");
                    }
                    // Any other error leaves errorMessage empty, so nothing is shown.
                    if (!string.IsNullOrEmpty(errorMessage))
                    {
                         uiManager.ShowBigBearPopUp(errorMessage, UI.UIElements.Popup.BearPopUp.BearType.OldAnimated);
                    }
                });
        }

        private void OnClassroomVerified(object sender, VerifyClassroomResponse e)
        {
            // Kept on the shared model for OnClassroomConfirmed.
            model.Classroom = e;
        }

        private void OnGoBack(object sender, EventArgs e)
        {
            model.GoBack();
        }
    }
}
