/*
 * Classmate screen for a student. Right after injection it waits for the challenge manager to load
 * the challenges, then builds the classmate's challenge combos. It adds a block for each challenge
 * the viewer is allowed to see. RefreshView repeats that load and build.
 */
using System.Collections.Generic;
using Character.View;
using Commands;
using Database.Rules;
using Demo;
using Guest.Service;
using MainMenu.Commands;
using Remote.WebServices.Operations;
using Remote.WebServices.Responses;
using Remote.WebServices.Responses.DataModels;
using Remote.WebServices.Responses.MixedEntities;
using UI;
using UI.UIElements.ManagerWorldBlock;
using UI.UIElements.StudentWorldBlock;
using UnityEngine;
using UnityEngine.UI;
using Users;
using Users.Interfaces;
using Utils;
using Zenject;

namespace MainMenu.Elements.ClassmateElement
{
    public class ClassmateViewStudent : ClassmateViewBase
    {
        /// <summary>
        /// Stays null until the first load completes; CreateAllBoxes is called only from the load
        /// callback, so it never iterates null.
        /// </summary>
        private IList<ChallengeCombo> challengeCombos;
        private StudentChallengeBlockController.Factory challengeFactory;
        private IChallengeManager challengeManager;
        private IStudent classmate;
        private IPlayer player;

        [Inject]
        public void Construct(IStudent classmate, IPlayer player, IChallengeManager challengeManager,
            CharacterView charView, StudentChallengeBlockController.Factory challengeFactory, Camera mainCamera)
        {
            Construct(classmate, charView, mainCamera);
            this.challengeManager = challengeManager;
            this.challengeFactory = challengeFactory;
            this.player = player;
            this.classmate = classmate;
            // Loading starts here rather than in OnEnable; ShouldReloadBoxes stays false, so the
            // base OnEnable does not rebuild.
            LoadChallengesAndCreateBoxes();
        }

        protected override void CreateAllBoxes()
        {
            ShouldReloadBoxes = false;
            foreach (var challenge in challengeCombos)
            {
                var status = challenge.UserChallenge.UserChallengeState;
                var hasCompleted = false;

                // A manager viewer sees every challenge whose state is not NEW, including started
                // ones. A student viewer sees only COMPLETED ones. For example, an in-progress
                // challenge shows for a manager but is skipped for a student.
                if (player.IsManager)
                {
                    if (status != Constants.UserChallengeStates.NEW)
                    {
                        hasCompleted = true;
                    }
                }
                else // Students
                {
                    if (status == Constants.UserChallengeStates.COMPLETED)
                    {
                        hasCompleted = true;
                    }
                }

                if (!hasCompleted)
                {
                    continue;
                }

                var combo = challengeFactory.Create(challenge);

                classmateChallengesGroup.Add(combo, true);
            }
        }

        public override void RefreshView()
        {
            LoadChallengesAndCreateBoxes();
        }

        private void LoadChallengesAndCreateBoxes()
        {
            // The loaded list is not used directly; GetComboList is called once the load finishes,
            // to pair challenges with this classmate's progress.
            challengeManager.GetChallenges().Then(challenges =>
            {
                challengeCombos = challengeManager.GetComboList(classmate);
                CreateAllBoxes();
            });
        }

        #region ClassmateViewStudent Factory

        public class Factory : PlaceholderFactory<IStudent, ClassmateViewStudent>
        {
        }

        #endregion
    }
}
