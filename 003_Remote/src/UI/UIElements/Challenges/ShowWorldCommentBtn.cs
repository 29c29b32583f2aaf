/*
 * Runs the general-comment command on each pointer press. At Start it hides its container when the
 * current user challenge has no comments.
 */
using Database.Rules;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using WorldEditing.Commands;
using Zenject;

namespace UI.UIElements.Challenges
{
    public class ShowWorldCommentBtn : MonoBehaviour, IPointerDownHandler
    {
        [SerializeField] private GameObject container;
        private ShowGeneralCommentCommand generalCommentCommand;
        private IChallengeProvider challengeProvider;

        [Inject]
        private void Construct(
            IChallengeProvider challengeProvider,
            ShowGeneralCommentCommand generalCommentCommand)
        {
            this.challengeProvider = challengeProvider;
            this.generalCommentCommand = generalCommentCommand;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            generalCommentCommand.Execute();
        }

        void Start()
        {

            // The check runs only once at Start, so comments added later do not show the container
            // again.
            if (challengeProvider.CurrentUserChallenge.Comments.Count == 0)
            {
                container.SetActive(false);
            }
        }
    }
}
