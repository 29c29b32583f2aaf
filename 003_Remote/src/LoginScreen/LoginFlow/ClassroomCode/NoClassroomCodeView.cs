/*
 * Presents the no-classroom login panel, showing the teacher or student part depending on whether
 * the logged-in user is a manager. Everything IClassroomCodeView needs is forwarded to an injected
 * ClassroomCodeView: properties and spinner calls delegate, and event add and remove go straight
 * to that view's events. Handlers attached here are therefore invoked with the ClassroomCodeView
 * as sender, not this object. Only GoToPortfolioClicked is raised by this class itself.
 */
using System;
using UI.UIElements;
using Zenject;
using JetBrains.Annotations;
using RSG;
using UnityEngine;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;
using Vector2 = UnityEngine.Vector2;

namespace LoginScreen.LoginFlow.ClassroomCode
{
    public class NoClassroomCodeView : BaseLoginView, IClassroomCodeView
    {
        [SerializeField] private GameObject studentPanel;
        [SerializeField] private GameObject teacherPanel;

        private LoginScreenModel loginScreenModel;
        private ClassroomCodeView viewFacade;
        public event EventHandler GoToPortfolioClicked;

        [Inject]
        private void Construct(ClassroomCodeView view, LoginScreenModel loginScreenModel)
        {
            viewFacade = view;
            this.loginScreenModel = loginScreenModel;
        }

        protected override Vector2 ContainerSize
        {
            // Returns a new 700 by 340 vector on each read.
            get { return new Vector2(700f, 340f); }
        }

        public override IPromise Show()
        {
            // Needs LoggedInUser set before Show, and the panel choice is made again on every
            // Show: managers see teacherPanel, everyone else studentPanel.
            ShowProperUI(loginScreenModel.LoggedInUser.IsManager);
            return base.Show();
        }

        private void ShowProperUI(bool isManager)
        {
            studentPanel.SetActive(!isManager);
            teacherPanel.SetActive(isManager);
        }

        [UsedImplicitly]
        public void GoToPortfolioClick() { GoToPortfolioClicked?.Invoke(this, EventArgs.Empty); }
        
        public EditingAwareTextField CodeInput => viewFacade.CodeInput;

        public Button ConfirmBtn => viewFacade.ConfirmBtn;

        /// <summary>
        /// Read-only here, unlike the settable ClassroomCode on ClassroomCodeView.
        /// </summary>
        public string ClassroomCode => viewFacade.ClassroomCode;

        public bool ConfirmBtnEnabled { get => viewFacade.ConfirmBtnEnabled; set => viewFacade.ConfirmBtnEnabled = value; }

        public bool InputEnabled { get => viewFacade.InputEnabled; set => viewFacade.InputEnabled = value; }

        public void HideSpinner() {viewFacade.HideSpinner();}
        public void ShowSpinner() { viewFacade.ShowSpinner(); }
        public void ShowCorrectTick() { viewFacade.ShowCorrectTick(); }
        public void ShowIncorrectCross() { viewFacade.ShowIncorrectCross(); }

        /// <summary>
        /// The forwarding accessors keep no handler list of their own, so removing a handler here
        /// detaches it from the facade.
        /// </summary>
        public event EventHandler EditingStarted
        {
            add { viewFacade.EditingStarted += value; }
            remove { viewFacade.EditingStarted -= value; }
        }

        public event EventHandler EditingFinished
        {
            add { viewFacade.EditingFinished += value; }
            remove { viewFacade.EditingFinished -= value; }
        }

        public event EventHandler ValueChangedEvent
        {
            add { viewFacade.ValueChangedEvent += value; }
            remove { viewFacade.ValueChangedEvent -= value; }
        }

        public event EventHandler GoBackEvent
        {
            add { viewFacade.GoBackEvent += value; }
            remove { viewFacade.GoBackEvent -= value; }
        }

        public event EventHandler ClassroomConfirmed
        {
            add { viewFacade.ClassroomConfirmed += value; }
            remove { viewFacade.ClassroomConfirmed -= value; }
        }

        /// <summary>
        /// Raises the facade's GoBackEvent, which is what handlers attached through GoBackEvent
        /// here listen to.
        /// </summary>
        public void GoBackClick() { viewFacade.GoBackClick(); }

        public void ConfirmClick() { viewFacade.ConfirmClick(); }
    }
}
