/*
 * Back-to-menu button. A click pauses play and asks for confirmation. On yes, it saves the user
 * challenge when in revision mode and then goes to the main menu. On no, it unpauses.
 */
using Events;
using I2.Loc;
using PlayMode.Commands;
using UnityEngine;
using UnityEngine.EventSystems;
using UI.UIElements.Popup;
using Zenject;
using Utils;

namespace PlayMode.UI
{
    public class GoToMainMenuButton : MonoBehaviour, IPointerClickHandler
    {
        private GoToMainMenuCommand goToMainMenuCommand;
        private PlayModeStateModel model;
        private PlayModeState playModeState;
        private global::UI.IUIManager uiManager;
        private UpdateUserChallengeCommand updateUserChallengeCommand;

        [Inject]
        public void Construct(
            GoToMainMenuCommand goToMainMenuCommand,
            PlayModeState playModeState,
            global::UI.IUIManager uiManager,
            PlayModeStateModel model,
            UpdateUserChallengeCommand updateUserChallengeCommand
        )
        {
            this.goToMainMenuCommand = goToMainMenuCommand;
            this.playModeState = playModeState;
            this.uiManager = uiManager;
            this.model = model;
            this.updateUserChallengeCommand = updateUserChallengeCommand;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Play is paused while the confirmation popup is open.
            model.Paused = true;
            uiManager.ShowYesNoPopup(
                LocalizationManager.GetTranslation("Stop_exploring_confirmation"),
                BearPopUp.BearType.None,
                false
            )
            .Then(() => playModeState == PlayModeState.Revision ? updateUserChallengeCommand.Execute() : PromiseUtil.Resolve())
            .Then(() => goToMainMenuCommand.Execute())
            .Catch(error =>
            {
                // Declining resumes play. Any other error is logged, and play stays paused.
                if (error is UserDenyException)
                {
                    model.Paused = false;
                    return;
                }

                Debug.LogException(error);
            });
        }
    }
}
