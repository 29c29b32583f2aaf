/*
 * Sorts a student's challenge blocks into groups on screen. Injection stores the block factory and
 * the combo list, and shows the read/write chooser only for Student players. In Start it creates a
 * block for each combo, skipping closed challenges that are not completed. Each block goes into a
 * group chosen by its state and by whether the student has viewed the latest version. The
 * no-challenges message is hidden once any block is added.
 */
using System.Collections.Generic;
using Constants;
using Remote.WebServices.Responses.MixedEntities;
using UI.UIElements.Challenges;
using UI.UIElements.StudentWorldBlock;
using UnityEngine;
using UnityEngine.UI;
using Users;
using Users.Interfaces;
using Zenject;

namespace MainMenu.Elements.WorldsAndChallenges
{
    public class WorldsAndChallengesView : MonoBehaviour
    {
        [SerializeField] private ReadWriteChallengeChooser readWriteChallengeChooser;

        [Header("Groups")]
        [SerializeField] private ChallengeGroup needRevisionGroup;

        [SerializeField] private ChallengeGroup newGroup;

        [SerializeField] private ChallengeGroup newlyCorrectedGroup;

        [SerializeField] private ChallengeGroup ongoingGroup;
        [SerializeField] private ChallengeGroup privateGroup;
        [SerializeField] private ChallengeGroup publicGroup;
        [SerializeField] private ChallengeGroup waitingGroup;

        [Header("Messages")]
        [SerializeField] private GameObject noChallengesMessage;

        private StudentChallengeBlockController.Factory blockFactory;
        private IList<ChallengeCombo> challengeCombos;

        [Inject]
        private void Construct(StudentChallengeBlockController.Factory blockFactory,
            IList<ChallengeCombo> challengeCombos, IPlayer player)
        {
            this.blockFactory = blockFactory;
            this.challengeCombos = challengeCombos;
            readWriteChallengeChooser.gameObject.SetActive(player is Student);
        }

        /// <summary>
        /// Blocks are built after injection, in list order, which is the state order the controller
        /// produced.
        /// </summary>
        private void Start()
        {
            CreateAllBoxes();
        }

        private void CreateAllBoxes()
        {
            foreach (ChallengeCombo challenge in challengeCombos)
            {
                UserChallengeStates status = challenge.UserChallenge.UserChallengeState;
                // For example, a CLOSE challenge that is IN_PROGRESS is skipped, while a CLOSE
                // challenge that is COMPLETED is still shown.
                if (challenge.Challenge.ChallengeStatus == ChallengeStatus.CLOSE
                    && status != UserChallengeStates.COMPLETED)
                {
                    continue;
                }

                // Each challenge has its own try, so one failing block is logged and the rest are
                // still created.
                try
                {
                    CreateBox(challenge, status);
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        private void CreateBox(ChallengeCombo challenge, UserChallengeStates status)
        {
            // COMPLETED, FAILED and NEED_REVISION go to newlyCorrectedGroup until the student has
            // viewed the latest version. For example, FAILED goes there when
            // HasStudentViewedLatest is false and to privateGroup when it is true. Unlisted states
            // fall back to newGroup.
            var challengeGroup = status switch
            {
                UserChallengeStates.COMPLETED => challenge.UserChallenge.HasStudentViewedLatest
                    ? publicGroup
                    : newlyCorrectedGroup,
                UserChallengeStates.FAILED => challenge.UserChallenge.HasStudentViewedLatest
                    ? privateGroup
                    : newlyCorrectedGroup,
                UserChallengeStates.IN_PROGRESS => ongoingGroup,
                UserChallengeStates.NEED_REVISION => challenge.UserChallenge.HasStudentViewedLatest
                    ? needRevisionGroup
                    : newlyCorrectedGroup,
                UserChallengeStates.NEW => newGroup,
                UserChallengeStates.WAITING_FOR_VALIDATION => waitingGroup,
                _ => newGroup
            };

            StudentChallengeBlockController block = blockFactory.Create(challenge);

            // The message and group visibility change only when a block is created. With no
            // blocks, both stay as the prefab set them.
            noChallengesMessage.SetActive(value: false);
            challengeGroup.gameObject.SetActive(value: true);
            challengeGroup.Add(block, true);
        }

        public class Factory : PlaceholderFactory<IList<ChallengeCombo>, WorldsAndChallengesView>
        {
        }
    }
}
