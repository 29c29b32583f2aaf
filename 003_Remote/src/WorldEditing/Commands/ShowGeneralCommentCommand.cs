/*
 * Shows the teacher's comments on the user challenge in a popup and returns a promise that
 * resolves when the user closes it.
 */
using System;
using Commands.PromiseCommands.Interfaces;
using UI;
using UI.Behaviors;
using UI.UIElements.Popup;
using Remote.WebServices.Responses.MixedEntities;
using RSG;
using Utils;

namespace WorldEditing.Commands
{
    public class ShowGeneralCommentCommand : IPromiseCommand
    {
        private readonly ChallengeCombo challengeCombo;
        private readonly TitleMultipleTextsPopup.Factory multipleTextPopupFactory;

        private readonly IUIManager uiManager;
        /// <summary>
        /// The popup and promise are kept in fields so that OnWindowClosed can resolve the promise
        /// made by the last Execute.
        /// </summary>
        private BaseUIWindow commentPopup;
        private Promise commentReadPromise;

        public ShowGeneralCommentCommand(TitleMultipleTextsPopup.Factory multipleTextPopupFactory,
            IUIManager uiManager, ChallengeCombo challengeCombo)
        {
            this.multipleTextPopupFactory = multipleTextPopupFactory;
            this.uiManager = uiManager;
            this.challengeCombo = challengeCombo;
        }

        public IPromise Execute()
        {
            // With no comments there is nothing to show, so the returned promise is already
            // resolved and no window opens.
            if (challengeCombo.UserChallenge.Comments.Count == 0)
            {
                return PromiseUtil.Resolve();
            }

            string title = I2.Loc.LocalizationManager.GetTranslation("Teacher_Comment");
            this.commentPopup = multipleTextPopupFactory.Create(title, challengeCombo.UserChallenge.Comments);
            // The close handler is attached before the window is shown, so closing it always
            // resolves the promise.
            commentPopup.WindowClosed += OnWindowClosed;
            uiManager.ShowWindow(commentPopup);

            commentReadPromise = new Promise();
            return commentReadPromise;
        }

        private void OnWindowClosed(object sender, EventArgs e)
        {
            // Resolving here lets the caller's chain continue only after the comments have been
            // read and the window closed.
            commentReadPromise.Resolve();
        }
    }
}
