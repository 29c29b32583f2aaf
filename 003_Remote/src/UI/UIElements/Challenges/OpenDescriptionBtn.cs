/*
 * On click, passes the optionally injected challenge combo to the challenge description controller
 * and shows its window. A fresh command built for that window then pauses the play timer while the
 * window is open.
 */
using Commands;
using Database.Rules;
using Demo;
using I2.Loc;
using MainMenu;
using Remote.WebServices.Responses.MixedEntities;
using TMPro;
using UI.Behaviors;
using UI.Behaviors.SliderButton;
using UI.Screens;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Users.Interfaces;
using Worlds.Interfaces;
using WorldEditing.Commands;
using WorldEditing.UIElements;
using WorldEditing.UIElements.ValidationFeedback;
using Zenject;

namespace UI.UIElements.Challenges
{
    /// <summary>
    ///     Opens the ChallengeDescriptionWindow
    /// </summary>
    public class OpenDescriptionBtn : MonoBehaviour, IPointerClickHandler
    {
        private ChallengeCombo challengeCombo;
        private ChallengeDescriptionController challengeDescriptionController;
        private PausePlayTimerWhileWindowOpenCommand.Factory stopTimerOnShowWindowFactory;

        [Inject]
        public void Construct(ChallengeDescriptionController challengeDescriptionController,
            PausePlayTimerWhileWindowOpenCommand.Factory stopTimerOnShowWindowFactory,
            [InjectOptional] ChallengeCombo challengeCombo)
        {
            this.challengeCombo = challengeCombo;
            this.challengeDescriptionController = challengeDescriptionController;
            this.stopTimerOnShowWindowFactory = stopTimerOnShowWindowFactory;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            challengeDescriptionController.Challenge = challengeCombo;
            challengeDescriptionController.Show();
            // A new command is created on every click, tied to whatever window the controller
            // holds at that moment.
            stopTimerOnShowWindowFactory
                .Create(challengeDescriptionController.Window)
                .Execute();
        }
    }
}
