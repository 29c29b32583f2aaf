/*
 * Runs the teacher's correction flow in play mode through a finish-work panel built in the
 * constructor, whose two events are the only entry points. A teacher-platform click shows a
 * confirmation popup whose text depends on the challenge state, and on confirmation opens a
 * platform page filtered by classroom, status and challenge ID. A finish-work click asks for
 * confirmation, writes the model's chosen state and optional comment into the shared user
 * challenge, and sends it with the update command. For failed or completed results it then shows a
 * completion window for three seconds before updating the panel. Both handlers read or change the
 * same challengeCombo.UserChallenge object.
 */
using System;
using PlayMode.Commands;
using PlayMode.UI;
using Remote.Commands;
using Remote.WebServices.Responses.DataModels;
using RSG;
using UI;
using UI.Behaviors;
using UI.UIElements.Popup;
using UI.UIElements.Popup.TeacherCorrection;
using UnityEngine;
using Users.Interfaces;
using Installers;
using Utils;
using Utils.Timer;
using Zenject;
using Remote.WebServices.Responses.MixedEntities;

namespace PlayMode.TeacherCorrection
{
    public class TeacherCorrectionManager
    {
        private readonly ChallengeCombo challengeCombo;
        private readonly IClassroomManager classroomManager;
        private readonly FinishWorkPanel finishPanel;
        private readonly FinishWorkPopup.Factory finishWorkFactory;
        private readonly FinishWorkModel model;
        private readonly OpenTeacherPlatformCommand openTeacherPlatformCommand;
        private readonly ITimer promiseTimer;
        private readonly TeacherCorrectionInstaller.Settings settings;
        private readonly SingleUseUIWindow.CustomFactory singleUseUIWindowFactory;
        private readonly TwoChoicePopupWindow.CustomFactory twoChoicePopupFactory;
        private readonly IUIManager uiManager;
        private readonly UpdateUserChallengeCommand updateUserChallengeCommand;

        [Inject]
        public TeacherCorrectionManager(
            FinishWorkPanel.Factory finishPanelFactory,
            FinishWorkPopup.Factory finishWorkFactory,
            TeacherCorrectionInstaller.Settings settings,
            TwoChoicePopupWindow.CustomFactory twoChoicePopupFactory,
            FinishWorkModel model,
            SingleUseUIWindow.CustomFactory singleUseUIWindowFactory,
            ITimer promiseTimer,
            IUIManager uiManager,
            ChallengeCombo challengeCombo,
            UpdateUserChallengeCommand updateUserChallengeCommand,
            OpenTeacherPlatformCommand openTeacherPlatformCommand,
            IClassroomManager classroomManager)
        {
            // The panel is created and its events are subscribed here, so the handlers depend on
            // this instance living as long as the panel raises events.
            finishPanel = finishPanelFactory.Create();
            finishPanel.FinishWorkEvent += OnFinishWorkClick;
            finishPanel.TeacherPlatformEvent += OnTeacherPlatformClick;
            this.finishWorkFactory = finishWorkFactory;
            this.twoChoicePopupFactory = twoChoicePopupFactory;
            this.challengeCombo = challengeCombo;
            this.updateUserChallengeCommand = updateUserChallengeCommand;
            this.openTeacherPlatformCommand = openTeacherPlatformCommand;
            this.singleUseUIWindowFactory = singleUseUIWindowFactory;
            this.classroomManager = classroomManager;
            this.settings = settings;
            this.uiManager = uiManager;
            this.model = model;
            this.promiseTimer = promiseTimer;
        }

        private void OnTeacherPlatformClick(object sender, EventArgs e)
        {
            // Challenges waiting for validation get a different description than every other
            // state, so the popup text matches what the teacher can do on the platform.
            var infoText = I2.Loc.LocalizationManager.GetTranslation(challengeCombo.UserChallenge.UserChallengeState == Constants.UserChallengeStates.WAITING_FOR_VALIDATION
                ? "403_teacher_platform_description" : "403_teacher_platform_access_description");
            
            
            uiManager.CreateTwoChoicePromise(twoChoicePopupFactory.Create(settings.TeacherCorrectionPopup, infoText))
            .Then(()=> {
                    // The command instance is injected and reused on every click, so its
                    // parameters are cleared first to keep entries from a previous click out of
                    // the request.
                    openTeacherPlatformCommand.Parameters.Clear();
                    openTeacherPlatformCommand.RelativeURL = "user-challenges/list";
                    openTeacherPlatformCommand.Parameters.Add(
                        "classroomId", classroomManager.CurrentClassroom.ID.ToString());
                    openTeacherPlatformCommand.Parameters.Add("status", challengeCombo.UserChallenge.Status);
                    openTeacherPlatformCommand.Parameters.Add("review", challengeCombo.UserChallenge.ID.ToString());
                    openTeacherPlatformCommand.Execute();
                })
            .Catch(Debug.LogException);
        }

        private void OnFinishWorkClick(object sender, EventArgs e)
        {
            uiManager.CreateTwoChoicePromise(finishWorkFactory.Create())
                .Then(SubmitWorkFinish)
                .Then(ShowCompleteWindow)
                .Catch(ex =>
                {
                    // A user denial from the confirmation popup counts as a cancel, so it ends the
                    // chain without logging or an error message.
                    if (ex is Events.UserDenyException) return;

                    Debug.LogException(ex);
                    uiManager.ShowErrorMessage(
                        I2.Loc.LocalizationManager.GetTranslation("403_finish_challenge_error"),
                        WebExceptionButtons.Close);
                })
                .Catch(Debug.LogException);
        }

        private IPromise SubmitWorkFinish()
        {
            // The state and comment are set on the challenge object before Execute, which is
            // called here without arguments.
            challengeCombo.UserChallenge.UserChallengeState = model.WorkState;
            // Empty or whitespace-only comments are skipped, so no blank comment entry is added.
            if (!string.IsNullOrWhiteSpace(model.GeneralComment))
            {
                challengeCombo.UserChallenge.Comments.Add(new CommentEntity(
                    model.GeneralComment,
                    DateTime.Now)
                );
            }
            
            return updateUserChallengeCommand.Execute();
        }

        private IPromise ShowCompleteWindow()
        {
            // Only FAILED or COMPLETED results get the completion window. Any other state resolves
            // at once, so the chain ends without extra UI.
            if (challengeCombo.UserChallenge.UserChallengeState != Constants.UserChallengeStates.FAILED
                && challengeCombo.UserChallenge.UserChallengeState != Constants.UserChallengeStates.COMPLETED)
                return PromiseUtil.Resolve();
            
            var completeWindow = singleUseUIWindowFactory.Create(settings.FinishWorkCompletePopup);
            uiManager.ShowWindow(completeWindow, true);

            // The window stays up for three seconds, then the panel gets the new state. If
            // AssignState throws, HideWindow is skipped and the exception reaches the Catch in
            // OnFinishWorkClick.
            return promiseTimer.WaitFor(3f)
                .Then(() => finishPanel.AssignState(model.WorkState))
                .Then(() => uiManager.HideWindow(completeWindow));
        }
    }
}
