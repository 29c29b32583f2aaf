/*
 * Shows the teacher's latest comment on the current user challenge and returns a promise that
 * resolves when the popup closes. It resolves at once when there is no comment, or when the
 * challenge was completed more than five seconds after the comment was made.
 */
using System;
using System.Linq;
using Commands.PromiseCommands.Interfaces;
using Database.Rules;
using PlayMode.UI;
using RSG;
using UI;
using UI.Behaviors;
using Utils;

namespace PlayMode.Commands
{
    public class ShowRevisionCommentCommand : IPromiseCommand
    {
        private readonly IChallengeProvider challengeProvider;
        private readonly TeacherCommentPopup.Factory teacherCommentPopupFactory;
        private readonly IUIManager uiManager;
        private BaseUIWindow commentPopup;
        private Promise commentReadPromise;
        
        public ShowRevisionCommentCommand(TeacherCommentPopup.Factory teacherCommentPopupFactory, IUIManager uiManager, IChallengeProvider challengeProvider)
        {
            this.teacherCommentPopupFactory = teacherCommentPopupFactory;
            this.uiManager = uiManager;
            this.challengeProvider = challengeProvider;
        }
        
        public IPromise Execute()
        {
            var teacherComment = challengeProvider.CurrentUserChallenge.Comments.LastOrDefault();
            if (teacherComment == null)
            {
                return PromiseUtil.Resolve();
            }

            // Five-second margin: a comment made at 10:00:00 is still shown if completion was at
            // 10:00:05 or earlier, and skipped for 10:00:06.
            var commentFeedback = teacherComment.Date.AddSeconds(5);
            // A null CompletedAt fails the pattern, so a challenge never completed shows its
            // latest comment.
            if (challengeProvider.CurrentUserChallenge.CompletedAt is {} completedAt && commentFeedback < completedAt)
            {
                return PromiseUtil.Resolve();
            }
            commentPopup = teacherCommentPopupFactory.Create(teacherComment);
            commentPopup.WindowClosed += OnWindowClosed;
            uiManager.ShowWindow(commentPopup);

            // Kept in a field so OnWindowClosed can resolve it.
            commentReadPromise = new Promise();
            return commentReadPromise;
        }

        private void OnWindowClosed(object sender, EventArgs e)
        {
            commentReadPromise.Resolve();
        }
    }
}
