/*
 * Confirm/deny popup for finishing a piece of work. It collects a work state chosen from a button
 * menu and a general comment. Confirming without a state selected shows an error panel instead of
 * confirming. The next selection change hides that panel again. On a valid confirm the comment and
 * state are written into the injected FinishWorkModel before the base confirm runs.
 */
using DG.Tweening;
using PlayMode.TeacherCorrection;
using TMPro;
using UI.UIElements.Buttons;
using UI.UIElements.ButtonMenu.UCStateButtonMenu;
using UnityEngine;
using Zenject;

namespace UI.UIElements.Popup.TeacherCorrection
{
    public class FinishWorkPopup : TwoChoicePopupWindow
    {
        #region Serialized Fields
        
        [SerializeField] 
        private UcStateButtonMenu stateButtonMenu;
        [SerializeField]
        private TMP_InputField commentTextArea;
        [SerializeField]
        private SelectableBtn portfolioCheckBox;
        [SerializeField]
        private RectTransform errorPanelTransform;

        /// <summary>
        /// Cached on first access through ErrorPanelCanvas.
        /// </summary>
        private CanvasGroup errorPanelCanvas;

        private FinishWorkModel model;

        #endregion

        #region Construct Methods
        
        [Inject]
        private void Construct(FinishWorkModel model)
        {
            this.model = model;
        }
        
        #endregion

        #region Getters

        /// <summary>
        /// Looks up the CanvasGroup on the error panel once and reuses it.
        /// </summary>
        private CanvasGroup ErrorPanelCanvas
        {
            get
            {
                if (errorPanelCanvas == null)
                {
                    errorPanelCanvas = errorPanelTransform.gameObject.GetComponent<CanvasGroup>();
                }
                return errorPanelCanvas;
            }
        }

        #endregion

        #region Unity Methods
        
        private void Start()
        {
            // Opens with no state selected and no error panel.
            stateButtonMenu.DeselectAll();
            errorPanelTransform.gameObject.SetActive(false);
        }

        protected override void OnConfirmClick()
        {
            // A state is required; without one the confirm is blocked and the base handler is not
            // called.
            if (stateButtonMenu.SelectedBtn == null)
            {
                ShowErrorPanel();
                return;
            }
            

            // The model is filled before base.OnConfirmClick, so handlers run by the base confirm
            // see the values.
            model.GeneralComment = commentTextArea.text;
            model.WorkState = stateButtonMenu.SelectedBtn.Value;

            base.OnConfirmClick();
        }

        #endregion

        #region Handling Internal Events
        
        private void ShowErrorPanel()
        {
            // Listens for the next selection so the error panel hides as soon as the user picks a
            // state.
            stateButtonMenu.SelectionChanged += OnStateSelectionChanged;
            ErrorPanelCanvas.alpha = 0;
            ErrorPanelCanvas.DOFade(1, 0.3f);
            var anchoredPos = errorPanelTransform.anchoredPosition;
            // Starts 10 units below its resting position and tweens back over 0.3 s while fading
            // in.
            errorPanelTransform.anchoredPosition = new Vector2(anchoredPos.x, anchoredPos.y - 10);
            errorPanelTransform.DOAnchorPos(anchoredPos, 0.3f);
            errorPanelTransform.gameObject.SetActive(true);
        }

        private void OnStateSelectionChanged(object sender, Constants.UserChallengeStates e)
        {
            // Unsubscribes itself, so it runs only once per error display.
            stateButtonMenu.SelectionChanged -= OnStateSelectionChanged;
            errorPanelTransform.gameObject.SetActive(false);
        }
        
        #endregion

        #region Installer

        public class Factory : PlaceholderFactory<FinishWorkPopup>
        {
        }

        #endregion

    }
}
