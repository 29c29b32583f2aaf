/*
 * Panel showing the current user challenge's status, with teacher-platform and finish-work buttons
 * re-raised as events. The state is fetched from the challenge provider on injection and again
 * whenever the application regains focus, and AssignState maps it to localization terms and button
 * visibility.
 */
using System;
using Database.Rules;
using I2.Loc;
using UI;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Utils;

namespace PlayMode.UI
{
    public class FinishWorkPanel : MonoBehaviour
    {
        public class Factory : PlaceholderFactory<FinishWorkPanel> { }
        
        public event EventHandler TeacherPlatformEvent;
        public event EventHandler FinishWorkEvent;

        [SerializeField] private Button goTeacherPlatformBtn;
        [SerializeField] private Button finishWorkBtn;
        [SerializeField] private Localize statusLocalization;
        [SerializeField] private Localize teacherPlatformLocalize;
        
        private IChallengeProvider challengeProvider;

        [Inject]
        private void Construct(IChallengeProvider challengeProvider)
        {
            // Button clicks are forwarded as events, which TeacherCorrectionManager subscribes to.
            goTeacherPlatformBtn.onClick.AddListener(()=>TeacherPlatformEvent?.Invoke(this, EventArgs.Empty));
            finishWorkBtn.onClick.AddListener(()=>FinishWorkEvent?.Invoke(this, EventArgs.Empty));
            
            this.challengeProvider = challengeProvider;
            // The panel is refreshed from the provider's updated challenge once the update promise
            // resolves. Failures are only logged.
            this.challengeProvider.UpdateUserChallenge()
                .Then(()=>AssignState(challengeProvider.CurrentUserChallenge.UserChallengeState))
                .Catch(Debug.LogException);
        }

        private void OnDestroy()
        {
            goTeacherPlatformBtn.onClick.RemoveAllListeners();
            finishWorkBtn.onClick.RemoveAllListeners();
        }

        private void OnApplicationFocus(bool hasFocus)
        {
            // Losing focus is ignored. Only regaining focus triggers a refresh.
            if (!hasFocus) return;

            challengeProvider.UpdateUserChallenge()
                .Then(()=>AssignState(challengeProvider.CurrentUserChallenge.UserChallengeState))
                .Catch(Debug.LogException);
        }

        public void AssignState(Constants.UserChallengeStates userChallengeState)
        {
            string statusLocalize;
            bool btnActive = false;
            bool isValidated = false;
            // Only WAITING_FOR_VALIDATION shows the finish button and switches the platform label
            // to the correction term.
            switch (userChallengeState)
            {
                case Constants.UserChallengeStates.FAILED:
                    statusLocalize = "403_panel_private";
                    break;
                case Constants.UserChallengeStates.COMPLETED:
                    statusLocalize = "403_panel_public";
                    break;
                case Constants.UserChallengeStates.IN_PROGRESS:
                    statusLocalize = "403_panel_inprogress";
                    break;
                case Constants.UserChallengeStates.NEED_REVISION:
                    statusLocalize = "403_panel_needrevision";
                    break;
                case Constants.UserChallengeStates.WAITING_FOR_VALIDATION:
                    statusLocalize = "403_panel_waitvalidation";
                    btnActive = true;
                    isValidated = true;
                    break;
                // An unexpected state is logged and falls back to the in-progress label with the
                // finish button hidden.
                default:
                    statusLocalize = "403_panel_inprogress";
                    Debug.LogException(new Exception("FinishWorkPanel is trying to assign a state in which it should not exist."));
                    break;
            }
        
            finishWorkBtn.gameObject.SetActive(btnActive);
            statusLocalization.Term = statusLocalize;
            teacherPlatformLocalize.Term = isValidated ? "403_correct_on_platform" : "403_see_on_platform";
        }
    }
}
