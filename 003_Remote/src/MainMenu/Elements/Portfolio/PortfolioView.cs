/*
 * Builds the portfolio screen once, at injection. It sets the title, hides all three panels, then
 * shows either an empty-state panel chosen by role and classroom, or the challenge panel with one
 * block per model combo. The created blocks are kept so that RemoveBlock can destroy one by
 * user-challenge ID. On each enable it makes sure the injected character view sits in the
 * character panel and resets its animator state.
 */
using System.Collections.Generic;
using System.Linq;
using Character.View;
using Events;
using I2.Loc;
using MainMenu.Elements.Portfolio.Components;
using Remote.WebServices.Responses.MixedEntities;
using TMPro;
using UI.UIElements.Popup;
using UnityEngine;
using UnityEngine.Rendering;
using Users.Interfaces;
using Zenject;

namespace MainMenu.Elements.Portfolio
{
    public class PortfolioView : MonoBehaviour
    {
        [SerializeField] private GameObject noSeatEmptyPanel;
        [SerializeField] private GameObject seatEmptyPanel;
        [SerializeField] private GameObject challengePanel;
        [SerializeField] private Transform blockContainer;
        [SerializeField] protected GameObject charPanel;
        [SerializeField] private Canvas canvas;
        [SerializeField] private TextMeshProUGUI seatEmptyPanelTextfield;
        [SerializeField] private TextMeshProUGUI titleText;

        /// <summary>
        /// Holds the blocks in model order; it is used only for RemoveBlock lookups.
        /// </summary>
        private readonly List<PortfolioChallengeBlock> blocks = new List<PortfolioChallengeBlock>();
        private CharacterView charView;
        private IUser user;

        [Inject]
        public void Construct(PortfolioModel model, PortfolioChallengeBlock.Factory blockFactory, CharacterView charView,
            Camera mainCamera, IUser user, IClassroomManager classroomManager)
        {
            this.charView = charView;
            this.user = user;
            canvas.worldCamera = mainCamera;


            // Everything is hidden first, so that only the one state panel chosen below ends up
            // visible.
            challengePanel.gameObject.SetActive(false);
            noSeatEmptyPanel.gameObject.SetActive(false);
            seatEmptyPanel.gameObject.SetActive(false);

            titleText.text = string.Format(LocalizationManager.GetTranslation("portfolio_title"), user.DisplayName);

            // An empty list picks a message. A manager gets the teacher text. Another user gets
            // the with-seat text when a current classroom exists, and otherwise the separate
            // no-seat panel.
            if (model.ChallengesCombos.Count == 0)
            {
                if (user.IsManager)
                {
                    seatEmptyPanel.gameObject.SetActive(true);
                    seatEmptyPanelTextfield.text = LocalizationManager.GetTranslation("portfolio_EmptyTeacher");
                }
                else
                {
                    if (classroomManager.CurrentClassroom != null)
                    {
                        seatEmptyPanel.gameObject.SetActive(true);
                        seatEmptyPanelTextfield.text = LocalizationManager.GetTranslation("portfolio_EmptyWithSeat");
                    }
                    else
                    {
                        noSeatEmptyPanel.SetActive(true);
                    }
                }
            }
            else
            {
                challengePanel.gameObject.SetActive(true);
                // Select passes each combo to blockFactory.Create. SetParent with false keeps each
                // prefab's local layout instead of its world position.
                foreach (PortfolioChallengeBlock block in model.ChallengesCombos.Select(blockFactory.Create))
                {
                    block.transform.SetParent(blockContainer, false);
                    blocks.Add(block);
                }
            }
        }

        /// <summary>
        /// This runs on each activation, including when the controller reactivates the view. A
        /// missing RectTransform means the character has not been set up yet, and CreateCharacter
        /// adds one, so later enables skip that step.
        /// </summary>
        public void OnEnable()
        {
            if (charView.gameObject.GetComponent<RectTransform>() == null)
            {
                CreateCharacter(charView);
            }

            charView.GetComponent<Animator>().SetInteger("AnimationState", 0);
        }

        public void RemoveBlock(ChallengeCombo objCombo)
        {
            // Blocks are matched by UserChallenge.ID rather than by reference. If nothing matches,
            // the method returns with no change.
            var block = blocks.FirstOrDefault(x => x.ChallengeCombo.UserChallenge.ID == objCombo.UserChallenge.ID);
            if (block == null)
            {
                return;
            }

            blocks.Remove(block);
            // Unity's Destroy takes effect at the end of the frame, but the block is already out
            // of the list.
            Destroy(block.gameObject);
        }

        /// <summary>
        /// Equips the character from the user's metadata, adds a RectTransform and parents it into
        /// charPanel, keeping its local values, then sets a sorting order and a fixed local
        /// position and scale. The character view must have SortingGroup and Animator components.
        /// </summary>
        private void CreateCharacter(CharacterView charView)
        {
            charView.EquipPlayChar(user.Metadata);

            var rectTransform = charView.gameObject.AddComponent<RectTransform>();
            rectTransform.SetParent(charPanel.transform, false);
            charView.GetComponent<SortingGroup>().sortingOrder = 1;
            rectTransform.localPosition = new Vector3(-12, -37, 0);
            rectTransform.localScale = new Vector3(60, 60, 1);
        }

        public class Factory : PlaceholderFactory<PortfolioView>
        {
        }
    }
}
