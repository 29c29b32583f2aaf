/*
 * Styles a revision bubble on a challenge screen. One setter swaps the icon and colours depending
 * on whether there is a teacher comment. Another setter chooses which of two revision markers is
 * visible. Intro mode is read once from the injected challenge rules and enlarges the bubble
 * whenever the marker state is set, so Construct must run before IndicatorState is assigned.
 */
using System;
using Remote.WebServices.Responses.MixedEntities;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Zenject;

namespace UI.UIElements
{
    public class BubbleRevisionIndicator : MonoBehaviour
    {
        [FormerlySerializedAs("TeacherRevisionIndicator")] [SerializeField]
        private GameObject teacherRevisionIndicator;

        [SerializeField] private GameObject correctedRevisionIndicator;
        [SerializeField] private Color32 baseColor = new Color32(78, 255, 51, 255);
        [SerializeField] private Sprite baseIcon;

        [SerializeField] private Color32 commentColor = new Color32(228, 255, 0, 255);
        [SerializeField] private Sprite commentIcon;
        [SerializeField] private Image icon;
        [SerializeField] private Image bubblePoint;
        [SerializeField] private Image bubbleBackground;

        private BubbleRevisionIndicatorState bubbleRevisionIndicatorState;
        private bool hasCorrectedRevision;
        private bool hasTeacherComment;
        private bool hasTeacherRevision;
        private bool isIntroMode;

        [Inject]
        private void Construct(ChallengeCombo challengeCombo)
        {
            // Cached at injection time; the IndicatorState setter relies on this value.
            isIntroMode = challengeCombo.Challenge.Rules.IntroMode;
        }

        public bool HasTeacherComment
        {
            set
            {
                hasTeacherComment = value;
                // True selects commentIcon on commentColor, false selects baseIcon on baseColor.
                icon.sprite = hasTeacherComment ? commentIcon : baseIcon;
                bubbleBackground.color = hasTeacherComment ? commentColor : baseColor;
                // The pointer image is optional; when present it takes the background colour so
                // pointer and bubble match.
                if (bubblePoint != null)
                {
                    bubblePoint.color = bubbleBackground.color;
                }
            }
        }

        public BubbleRevisionIndicatorState IndicatorState
        {
            set
            {
                bubbleRevisionIndicatorState = value;
                if (isIntroMode)
                {
                    // Intro mode multiplies the current scale by 1.45, e.g. a scale of 1 becomes
                    // 1.45.
                    transform.localScale *= 1.45f;
                }

                // After any valid state at most one marker is active, and None hides both; a value
                // outside the enum throws.
                switch (bubbleRevisionIndicatorState)
                {
                    case BubbleRevisionIndicatorState.TeacherRevision:
                        teacherRevisionIndicator.SetActive(true);
                        correctedRevisionIndicator.SetActive(false);
                        break;

                    case BubbleRevisionIndicatorState.CorrectedRevision:
                        correctedRevisionIndicator.SetActive(true);
                        teacherRevisionIndicator.SetActive(false);
                        break;

                    case BubbleRevisionIndicatorState.None:
                        teacherRevisionIndicator.SetActive(false);
                        correctedRevisionIndicator.SetActive(false);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }
    }
}
