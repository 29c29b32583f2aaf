/*
 * The header strip of a challenge block. It forwards its header and explore button clicks as
 * events, shows the open or closed sprite and the highlight, and on Start styles itself from the
 * challenge combo's state. The view sets IsOpen and IsHighlighted, and because injection runs
 * before Start, a highlight set at injection is kept by UpdateStyle.
 */
using System;
using Remote.WebServices.Responses.MixedEntities;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace UI.UIElements.StudentWorldBlock
{
    public class StudentChallengeBlockHeader : MonoBehaviour
    {
        /// <summary>
        /// These are defaults only; values serialized on the component take precedence.
        /// </summary>
        [Header("Colors")]
        [SerializeField] private Color defaultHeaderColor = new Color32(255, 232, 080, 255);
        [SerializeField] private Color unreadHeaderColor = new Color32(255, 255, 255, 255);
        [SerializeField] private Color highlightedColor = new Color32(255, 171, 69, 255);

        [Header("Images")]
        [SerializeField] private Image headerImage = default;
        [SerializeField] private GameObject highlightIcon = default;
        [SerializeField] private Sprite closedSprite = default;
        [SerializeField] private Sprite openSprite = default;
        [SerializeField] private GameObject studentOwnerIcon = default;
        [SerializeField] private GameObject teacherOwnerIcon = default;
        
        [Header("Controls")]
        [SerializeField] private Button headerButton = default;
        [SerializeField] private Button exploreButton = default;

        [Header("Containers")]
        [SerializeField] private GameObject iconContainer = default;
        [SerializeField] private GameObject titleContainer = default;
        [SerializeField] private GameObject ownerIconsContainer = default;
        
        private ChallengeCombo model;

        private bool isHighlighted;
        private bool isOpen;

        public event EventHandler ButtonClicked;
        public event EventHandler ExploreButtonClicked;


        [Inject]
        public void Construct(ChallengeCombo model)
        {
            this.model = model;

            // Listeners are added once here; the view's event accessors subscribe handlers
            // directly to ButtonClicked and ExploreButtonClicked.
            headerButton.onClick.AddListener(() => ButtonClicked?.Invoke(this, EventArgs.Empty));
            exploreButton.onClick.AddListener(() => ExploreButtonClicked?.Invoke(this, EventArgs.Empty));
        }

        public bool IsOpen
        {
            get => isOpen;
            set
            {
                isOpen = value;
                headerButton.image.sprite = isOpen ? openSprite : closedSprite;
            }
        }

        public bool IsHighlighted
        {
            set
            {
                isHighlighted = value;
                // The color is set at once, and UpdateStyle later leaves it unchanged while the
                // header is highlighted.
                headerImage.color = value ? highlightedColor : defaultHeaderColor;

                highlightIcon.SetActive(value);
            }
        }

        public void Start()
        {
            UpdateStyle();

            // Switching the container off and on again makes Unity run OnDisable and OnEnable on
            // it and its active children.
            iconContainer.SetActive(false);
            iconContainer.SetActive(true);
        }

        private void UpdateStyle()
        {
            // Explore appears only for the logged-in user's own challenge in the COMPLETED or
            // FAILED state.
            bool isExploreAllowed = (model.UserChallenge.UserChallengeState == Constants.UserChallengeStates.COMPLETED
                                     || model.UserChallenge.UserChallengeState == Constants.UserChallengeStates.FAILED)
                                    && model.LoggedInUsersChallenge;

            // Classmates' headers and highlighted headers keep their current color.
            if (!isHighlighted && model.LoggedInUsersChallenge)
            {
                headerImage.color = GetHeaderColor();
            }
            exploreButton.gameObject.SetActive(isExploreAllowed);
            // Exactly one owner icon is active: the teacher icon for WAITING_FOR_VALIDATION and
            // the student icon for every other state.
            studentOwnerIcon.SetActive(model.UserChallenge.UserChallengeState != Constants.UserChallengeStates.WAITING_FOR_VALIDATION);
            teacherOwnerIcon.SetActive(model.UserChallenge.UserChallengeState == Constants.UserChallengeStates.WAITING_FOR_VALIDATION);
            ownerIconsContainer.SetActive(model.LoggedInUsersChallenge);
        }

        private Color GetHeaderColor()
        {
            var isUnread = !model.UserChallenge.HasStudentViewedLatest;
            // Example: a COMPLETED challenge whose latest version the student hasn't viewed gets
            // unreadHeaderColor; once it is viewed, or in NEW or IN_PROGRESS, it gets the default
            // color.
            var isRed = model.UserChallenge.UserChallengeState == Constants.UserChallengeStates.COMPLETED
                        || model.UserChallenge.UserChallengeState == Constants.UserChallengeStates.NEED_REVISION
                        || model.UserChallenge.UserChallengeState == Constants.UserChallengeStates.FAILED;

            return isUnread && isRed ? unreadHeaderColor : defaultHeaderColor;
        }
    }
}
