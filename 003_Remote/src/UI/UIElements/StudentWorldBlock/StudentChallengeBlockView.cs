/*
 * The detail view of one challenge block. On injection it fills the title, world name, description
 * and rule rows from the challenge combo and colors the panel and world icon, and Start wires the
 * play button and collapses the block. Header and explore click events are not stored here; they
 * are forwarded to the header component. IsBlockOpen keeps the content panel and the header sprite
 * in step, and the controller toggles it when the header is clicked.
 */
using System;
using System.Text;
using I2.Loc;
using Remote.WebServices.Responses.MixedEntities;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace UI.UIElements.StudentWorldBlock
{
    public class StudentChallengeBlockView : MonoBehaviour
    {
        [Header("Colors")]
        [SerializeField] private Color myChallengeColor = new Color32(123, 219, 255, 255);
        [SerializeField] private Color classmateChallengeColor = new Color32(240, 183, 201, 255);
        /// <summary>
        /// This has the same default RGBA as publicIconColor, so by default completed challenges
        /// and unknown states look alike.
        /// </summary>
        [SerializeField] private Color defaultIconColor = new Color32(01, 158, 217, 255);
        [SerializeField] private Color newIconColor = new Color32(24, 221, 140, 255);
        [SerializeField] private Color ongoingIconColor = new Color32(255, 144, 000, 255);
        [SerializeField] private Color waitingIconColor = new Color32(215, 130, 246, 255);
        [SerializeField] private Color revisionIconColor = new Color32(255, 075, 075, 255);
        [SerializeField] private Color publicIconColor = new Color32(01, 158, 217, 255);
        [SerializeField] private Color privateIconColor = new Color32(124, 124, 124, 255);

        [Header("Header")]
        [SerializeField] private Image worldIcon = default;
        [SerializeField] private TextMeshProUGUI titleField = default;
        [SerializeField] private TextMeshProUGUI subTitleField = default;
   
        [Header("Details")]
        [SerializeField] private GameObject contentPanel = default;
        [SerializeField] private Image contentPanelBackground = default;
        [SerializeField] private GameObject subWorldCountRuleDisplay = default;
        [SerializeField] private GameObject wordCountRuleDisplay = default;
        [SerializeField] private GameObject timeLimitRuleDisplay = default;
        [SerializeField] private TextMeshProUGUI descriptionField = default;
        [SerializeField] private TextMeshProUGUI subWorldCountField = default;
        [SerializeField] private TextMeshProUGUI wordCountField = default;
        [SerializeField] private TextMeshProUGUI timeLimitField = default;

        [Header("Controls")]
        [SerializeField] private Button playButton = default;
        [SerializeField] private GameObject worldEditIcon = default;
        [SerializeField] private GameObject playModeIcon = default;

        private ChallengeCombo challengeCombo;
        private StudentChallengeBlockHeader header;

        private bool isBlockOpen;

        #region Events

        public event EventHandler PlayButtonClicked;
        /// <summary>
        /// Adding a handler here subscribes it on the header, so header must already be set by
        /// Construct, and handlers receive the header as sender.
        /// </summary>
        public event EventHandler HeaderButtonClicked
        {
            add => header.ButtonClicked += value;
            remove => header.ButtonClicked -= value;
        }
        public event EventHandler ExploreButtonClicked
        {
            add => header.ExploreButtonClicked += value;
            remove => header.ExploreButtonClicked -= value;
        }

        #endregion

        #region Unity Methods

        [Inject]
        public void Construct(ChallengeCombo challengeCombo, StudentChallengeBlockHeader header)
        {
            this.challengeCombo = challengeCombo;
            this.header = header;

            // This runs during injection, before Start, so the header's highlight is set before
            // the header's own Start styles it.
            SetChallengeDetails();
        }

        private void Start()
        {
            playButton.onClick.AddListener(() => PlayButtonClicked?.Invoke(this, EventArgs.Empty));
            // Every block starts collapsed, which also gives the header its closed sprite.
            IsBlockOpen = false;
        }

        #endregion

        private void SetChallengeDetails()
        {
            header.IsHighlighted = challengeCombo.Challenge.IsHighlighted;

            titleField.text = challengeCombo.Challenge.Name;
            subTitleField.text = challengeCombo.UserChallenge.WorldName;
            // The world name line is hidden when the user challenge gives no world name text.
            subTitleField.gameObject.SetActive(!string.IsNullOrEmpty(subTitleField.text));

            bool isInEditMode = challengeCombo.AllowsWorldEditing;
            worldEditIcon.SetActive(isInEditMode);
            playModeIcon.SetActive(!isInEditMode);

            descriptionField.text = challengeCombo.Challenge.Description;

            // The row is shown when chapters exist or sub-worlds are disallowed, and the count is
            // the chapter count if allowed and 1 otherwise: allowed with 3 chapters shows 3,
            // disallowed shows 1, and allowed with none hides the row.
            subWorldCountRuleDisplay.SetActive(challengeCombo.Challenge.Rules.Chapters.Count > 0 || !challengeCombo.Challenge.Rules.SubWorldsAllowed);
            subWorldCountField.text = challengeCombo.Challenge.Rules.SubWorldsAllowed ? challengeCombo.Challenge.Rules.Chapters.Count.ToString() : "1";
            
            // A negative word count is shown as 0.
            int currentWordCount = challengeCombo.UserChallenge.Data.WordCount < 0 ? 0 : challengeCombo.UserChallenge.Data.WordCount;
            int requiredWordCount = challengeCombo.Challenge.Rules.MinWordCount;
            // Examples: 150 words with no minimum shows 150, -1 with a minimum of 200 shows 0/200,
            // and 0 with no minimum hides the row and leaves the field's text unchanged.
            bool isWordRequirementVisible = currentWordCount > 0 || requiredWordCount > 0;

            if (isWordRequirementVisible)
            {
                var wordLimitStringBuilder = new StringBuilder();
                wordLimitStringBuilder.Append(currentWordCount);
                
                if (requiredWordCount > 0)
                {
                    wordLimitStringBuilder.Append($"/{requiredWordCount}");
                }

                wordCountField.text = wordLimitStringBuilder.ToString();
            }
            wordCountRuleDisplay.SetActive(isWordRequirementVisible);

            timeLimitRuleDisplay.SetActive(challengeCombo.Challenge.Rules.Timed);

            if (challengeCombo.Challenge.Rules.Timed)
            {
                // The time limit is followed by the localized text for the key minutes.
                timeLimitField.text =
                    $"{challengeCombo.Challenge.Rules.TimeLimit} {LocalizationManager.GetTranslation("minutes")}";
            }

            SetChallengeStyle();
        }

        private void SetChallengeStyle()
        {
            // The user's own challenges and classmates' challenges get different panel colors.
            contentPanelBackground.color = challengeCombo.LoggedInUsersChallenge ? myChallengeColor : classmateChallengeColor;
            worldIcon.color = GetWorldIconColor();
        }

        private Color GetWorldIconColor()
        {
            // Each known state maps to its own color; any other value gets defaultIconColor.
            switch (challengeCombo.UserChallenge.UserChallengeState)
            {
                case Constants.UserChallengeStates.NEW:
                    return newIconColor;
                case Constants.UserChallengeStates.IN_PROGRESS:
                    return ongoingIconColor;
                case Constants.UserChallengeStates.WAITING_FOR_VALIDATION:
                    return waitingIconColor;
                case Constants.UserChallengeStates.NEED_REVISION:
                    return revisionIconColor;
                case Constants.UserChallengeStates.COMPLETED:
                    return publicIconColor;
                case Constants.UserChallengeStates.FAILED:
                    return privateIconColor;
                default:
                    return defaultIconColor;
            }
        }

        #region Public Methods and Properties

        public bool IsBlockOpen
        {
            get => isBlockOpen;

            set
            {
                // This keeps the field, the content panel and the header sprite in step, so change
                // the open state only through this property.
                isBlockOpen = value;
                contentPanel.SetActive(value);
                header.IsOpen = value;
            }
        }

        #endregion
    }
}
