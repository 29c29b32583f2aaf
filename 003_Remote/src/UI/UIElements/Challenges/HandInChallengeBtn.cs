/*
 * Hands in the current challenge from a click, in guarded steps. If any text entry still needs
 * revision, the user first confirms in a yes/no popup. The challenge rules are then validated:
 * failures open a feedback window, and a clean result asks for a final confirmation before the
 * play timer is paused and the send command runs.
 */
using System.Linq;
using Database.Rules;
using I2.Loc;
using TextManagement;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using WorldEditing.Behavior;
using WorldEditing.Commands;
using WorldEditing.UIElements.ValidationFeedback;
using Zenject;

namespace UI.UIElements.Challenges
{
    public class HandInChallengeBtn : MonoBehaviour, IPointerClickHandler
    {
        private IChallengeProvider challengeProvider;
        private ChallengeValidator challengeValidator;
        /// <summary>
        /// Set while a hand-in is in progress to block repeat clicks. It is cleared when the user
        /// declines, when validation fails or when the send chain settles.
        /// </summary>
        private bool clicked;
        private PlayTimer playTimer;
        private ISendToTeacherCommand sendToTeacherCommand;
        private ITextEntryManager textEntryManager;
        private IUIManager uiManager;
        private ValidationFeedbackController.Factory validationFeedbackWindowFactory;

        [Inject]
        public void Construct(IChallengeProvider challengeProvider, ChallengeValidator challengeValidator,
            IUIManager uiManager, ValidationFeedbackController.Factory validationFeedbackWindowFactory,
            ISendToTeacherCommand sendToTeacherCommand, PlayTimer playTimer, ITextEntryManager textEntryManager)
        {
            this.challengeProvider = challengeProvider;
            this.challengeValidator = challengeValidator;
            this.uiManager = uiManager;
            this.validationFeedbackWindowFactory = validationFeedbackWindowFactory;
            this.sendToTeacherCommand = sendToTeacherCommand;
            this.playTimer = playTimer;
            this.textEntryManager = textEntryManager;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (clicked)
            {
                return;
            }

            clicked = true;

            if (IsAllRevisionCorrected())
            {
                TrySendToTeacher();
            }
            else
            {
                uiManager.ShowYesNoPopup(LocalizationManager.GetTranslation("Send_to_teacher_but_still_revision"))
                    .Then(TrySendToTeacher)
                    .Catch(error => { clicked = false; });
            }
        }

        private void TrySendToTeacher()
        {
            var validationResults = challengeValidator.Validate(challengeProvider.CurrentChallenge.Rules);

            // Any validation result counts as a failure: the feedback window lists the results and
            // nothing is sent.
            if (validationResults.Count != 0)
            {
                validationFeedbackWindowFactory.Create(validationResults);
                clicked = false;
            }
            else
            {
                uiManager.ShowYesNoPopup(LocalizationManager.GetTranslation("sendToTeacher"))
                    .Then(() => { playTimer.Paused = true; })
                    .Then(() => sendToTeacherCommand.Execute()).Catch(error =>
                    {
                        playTimer.Paused = false;
                        Debug.LogException(error);
                    })
                    .Finally(() => { clicked = false; });
            }
        }

        private bool IsAllRevisionCorrected()
        {
            // The x => true filter asks for every entry. An empty set counts as fully corrected,
            // since All returns true when there are no items.
            return textEntryManager.GetEntries(x => true).All(t => !t.NeedsRevision);
        }
    }
}
