/*
 * Shows one classroom member as a button with their character, name and a challenge count, and
 * opens that member's challenge screen through OpenClassmateChallenges. Construct receives the
 * shown user and the logged-in user and writes the name, and Start restyles the entry when the
 * shown user is a Manager. Load chains the remaining steps: it fetches a manager's worlds if none
 * are loaded, equips the character from the user's metadata, then places the character view in the
 * panel, masks the sprites and sets the counter. Any failure in that chain is logged and not
 * passed on.
 */
using System;
using System.Linq;
using Character.View;
using Database.Rules;
using MainMenu.Elements.ClassmateElement;
using RSG;
using Remote.WebServices.Operations;
using Remote.WebServices.Responses.DataModels;
using TMPro;
using UI.Screens;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using Users;
using Users.Interfaces;
using Utils;
using WorldEditing.UIElements;
using Zenject;

namespace UI.UIElements.Challenges
{
    public class ClassmateBtn : MonoBehaviour
    {
        [SerializeField] private GameObject charPanel;
        [SerializeField] private TextMeshProUGUI nameField;
        [SerializeField] private UserChallengeCounter userChallengeCounter;
        [SerializeField] private Button button;
        /// <summary>
        /// Color block that Start swaps in when the shown user is a Manager.
        /// </summary>
        [SerializeField] private ColorBlock managerBtnColors;

        private IChallengeManager challengeManager;
        private CharacterView charView;
        private ClassmateElementController classmateElement;
        private IClassroomManager classroomManager;
        private IGetWorldsOperation getWorldsOperation;
        private IUser loggedInUser;
        private AsyncNavSwitcher<MainMenu.Elements.IMainMenuElement> navSwitcher;
        private IUser user;

        [Inject]
        public void Construct(IUser user, CharacterView charView, ClassmateElementController classmateElement,
            IClassroomManager classroomManager, IChallengeManager challengeManager,
            AsyncNavSwitcher<MainMenu.Elements.IMainMenuElement> navSwitcher, IUser loggedInUser,
            IGetWorldsOperation getWorldsOperation)
        {
            this.user = user;
            this.classmateElement = classmateElement;
            this.classroomManager = classroomManager;
            this.navSwitcher = navSwitcher;
            this.charView = charView;
            this.challengeManager = challengeManager;
            this.getWorldsOperation = getWorldsOperation;
            this.loggedInUser = loggedInUser;
            SetClassmateAttributes();
        }

        private void Start()
        {
            if (!(user is Manager))
            {
                return;
            }

            userChallengeCounter.IsManager = true;
            nameField.color = Color.white;
            button.colors = managerBtnColors;
        }

        public void OpenClassmateChallenges()
        {
            // Classmate is set before Show so that the element opens on this user.
            classmateElement.Classmate = user;
            navSwitcher.Show(classmateElement);
        }

        public void OnEnable()
        {
            charView.CharacterAnimator.Idle();
        }

        public IPromise Load()
        {
            return GetManagerWorlds()
                .Then(() => charView.EquipPlayChar(user.Metadata))
                .Then(() =>
                {
                    // The character view gains a RectTransform here so it can be laid out inside
                    // charPanel.
                    var rectTransform = charView.gameObject.AddComponent<RectTransform>();
                    if (charPanel == null)
                    {
                        return;
                    }

                    rectTransform.SetParent(charPanel.transform, false);
                    // Sorting order 1 puts the character's sorting group ahead of renderers left
                    // at the default order 0.
                    charView
                        .GetComponent<SortingGroup>()
                        .sortingOrder = 1;

                    // The offset (-4, 50) and the scale of 34 are in charPanel's local units.
                    rectTransform.localPosition = new Vector3(-4, 50, 0);
                    rectTransform.localScale = new Vector3(34, 34, 1);

                    // All SpriteRenderers under this button are limited to the inside of a sprite
                    // mask, so any part outside the mask is hidden.
                    foreach (var spriteRenderer in GetComponentsInChildren<SpriteRenderer>())
                    {
                        spriteRenderer.maskInteraction = SpriteMaskInteraction.VisibleInsideMask;
                    }

                    // The count is taken only after the worlds fetch, because a Manager's count is
                    // read from manager.Worlds.
                    var count = GetChallengeCount();
                    SetCounterUI(count);
                }).Catch(Debug.LogException);
        }

        private IPromise GetManagerWorlds()
        {
            if (!(user is Manager manager))
            {
                // Users who are not managers need no worlds, so the chain goes on at once.
                return PromiseUtil.Resolve();
            }

            // Worlds that are already loaded are reused, and no request is sent.
            if (manager.Worlds.Count != 0)
            {
                return PromiseUtil.Resolve();
            }

            getWorldsOperation.UserID = manager.ID;
            // A failed fetch is logged and handled here, so Load still goes on and draws the
            // character with the manager's empty world list.
            return getWorldsOperation.Send()
                .Then(worlds => { manager.Worlds = worlds; }).Catch(Debug.LogException);
        }

        private void SetCounterUI(int count)
        {
            userChallengeCounter.Count = count;

            // A count of zero disables interaction on the whole entry and dims the name to a
            // translucent yellow.
            if (userChallengeCounter.Count != 0)
            {
                return;
            }

            GetComponent<CanvasGroup>().interactable = false;
            nameField.color = new Color32(255, 232, 80, 170);
        }

        private void SetClassmateAttributes()
        {
            nameField.text = user.DisplayName;
        }

        private int GetChallengeCount()
        {
            var count = 0;

            switch (user)
            {
                // if user is a student aka classmate
                case IStudent student:
                    // A Manager viewer counts every challenge the student has in the current
                    // classroom, and other viewers count only completed ones. Challenges missing
                    // from challengeManager are skipped. Example: three user challenges, two of
                    // them in this classroom and one of those completed, give 2 for a manager and
                    // 1 otherwise.
                    if (loggedInUser is Manager)
                    {
                        count = student.UserChallenges
                            .Count(y => challengeManager.Challenges.ContainsKey(y.ChallengeID) &&
                                        challengeManager.Challenges[y.ChallengeID].ClassroomID ==
                                        classroomManager.CurrentClassroom.ID);
                    }
                    else
                    {
                        count = student.UserChallenges
                            .Where(userChallenge =>
                                userChallenge.UserChallengeState == Constants.UserChallengeStates.COMPLETED)
                            .Count(y => challengeManager.Challenges.ContainsKey(y.ChallengeID) &&
                                        challengeManager.Challenges[y.ChallengeID].ClassroomID ==
                                        classroomManager.CurrentClassroom.ID);
                    }

                    break;

                // For a Manager the count is the number of their worlds in the current classroom.
                // Any other user type gets 0.
                case Manager manager:
                    count = manager.Worlds.Count(x => x.ClassroomID == classroomManager.CurrentClassroom.ID);
                    break;
            }

            return count;
        }

        /// <summary>
        /// Zenject factory that builds a button from an IUser argument.
        /// </summary>
        public class Factory : PlaceholderFactory<IUser, ClassmateBtn>
        {
        }
    }
}
