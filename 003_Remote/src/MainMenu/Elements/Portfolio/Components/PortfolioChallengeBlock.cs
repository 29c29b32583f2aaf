/*
 * Fills one portfolio entry from a ChallengeCombo when Zenject injects it. It sets the challenge
 * name, the world name and a localized completion date, and wires the explore and delete buttons
 * to fire signals on the SignalBus that carry the same combo. The student-name label starts hidden
 * and changes only through the User property setter. For a Student player it stays hidden.
 * Otherwise the user comes from the user manager's lookup, or, when that returns null, from an
 * asynchronous get-user request whose result is assigned later.
 */
using I2.Loc;
using MainMenu.Signals;
using Remote.WebServices.Operations;
using Remote.WebServices.Responses.MixedEntities;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Users;
using Users.Interfaces;
using Zenject;

namespace MainMenu.Elements.Portfolio.Components
{
    public class PortfolioChallengeBlock : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI challengeNameLabel;
        [SerializeField] private TextMeshProUGUI worldNameLabel;
        [SerializeField] private TextMeshProUGUI studentNameLabel;
        [SerializeField] private TextMeshProUGUI completionDateLabel;
        [SerializeField] private Button exploreButton;
        [SerializeField] private Button deleteButton;

        private SignalBus signalBus;
        private IUser user;

        /// <summary>
        /// The buttons are null-checked, but the labels are not, so every label must be assigned in
        /// the prefab. If CompletedAt is null, the ?. gives null and string.Format leaves the date
        /// placeholder empty.
        /// </summary>
        [Inject]
        public void Construct(ChallengeCombo challengeCombo, IPlayer player,
            IGetUserOperation getUserOperation, IUserManager userManager, SignalBus signalBus)
        {
            ChallengeCombo = challengeCombo;
            this.signalBus = signalBus;

            if (exploreButton != null)
            {
                exploreButton.onClick.AddListener(OnExploreClick);
            }

            if (deleteButton != null)
            {
                deleteButton.onClick.AddListener(OnDeleteClick);
            }

            challengeNameLabel.text = challengeCombo.Challenge.Name;
            worldNameLabel.text = challengeCombo.UserChallenge.WorldName;
            completionDateLabel.text = string.Format(LocalizationManager.GetTranslation("GalleryChallenge_completed_label"),
                challengeCombo.UserChallenge.CompletedAt?.ToShortDateString());
            // The label stays hidden until a non-null user is assigned through User.
            studentNameLabel.gameObject.SetActive(false);

            //If the player is not a teacher (therefore a Student) then exit early
            if (player is Student)
            {
                return;
            }

            // A lookup hit goes through the setter, which shows the label, and the early return
            // skips the network request.
            User = userManager.GetUser(ChallengeCombo.UserChallenge.StudentID);
            if (User != null)
            {
                return;
            }

            // UserID must be set before Send. The Then callback runs after Construct has returned
            // and updates the label through the setter. On failure the exception is only logged
            // and the label stays hidden.
            getUserOperation.UserID = ChallengeCombo.UserChallenge.StudentID;
            getUserOperation.Send()
                .Then(user => User = user)
                .Catch(Debug.LogException);
        }

        /// <summary>
        /// The setter keeps the label's visibility in step with the value. Null hides it. Non-null
        /// shows the localized "by" text formatted with DisplayName.
        /// </summary>
        private IUser User
        {
            get
            {
                return user;
            }

            set
            {
                user = value;

                if (user == null)
                {
                    studentNameLabel.gameObject.SetActive(false);
                    return;
                }

                studentNameLabel.gameObject.SetActive(true);
                studentNameLabel.text = string.Format(LocalizationManager.GetTranslation("GalleryChallenge_by_label"), user.DisplayName);
            }
        }

        /// <summary>
        /// PortfolioView.RemoveBlock matches blocks by this combo's UserChallenge.ID, and both
        /// signals carry it.
        /// </summary>
        public ChallengeCombo ChallengeCombo { get; private set; }

        private void OnExploreClick()
        {
            // This is handled by PortfolioController only while it is subscribed, which is between
            // its Show and its Hide or CantShow.
            signalBus.Fire(new OpenPlayModeSignal(ChallengeCombo, PlayMode.PlayModeState.Normal));
        }

        private void OnDeleteClick()
        {
            // This only requests removal. The block is destroyed later by
            // PortfolioView.RemoveBlock, after the controller's confirmation and a successful
            // server call.
            signalBus.Fire(new RemoveFromPortfolioSignal(ChallengeCombo));
        }

        /// <summary>
        /// PortfolioInstaller binds this factory to a new prefab instance, and the ChallengeCombo
        /// passed to Create is what Construct receives.
        /// </summary>
        public class Factory : Zenject.PlaceholderFactory<ChallengeCombo, PortfolioChallengeBlock>
        {
        }
    }
}
