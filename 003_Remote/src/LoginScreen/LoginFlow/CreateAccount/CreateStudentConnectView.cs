/*
 * Adapts an injected ClassroomCodeView to IClassroomCodeView so the classroom-code logic can drive
 * this sign-up screen. Nearly every member, including the event accessors, forwards straight to
 * that inner view, so subscribers attach to its events directly. This view adds two things of its
 * own: the spinner is hidden whenever the code is set, and CreateGroup raises a create-group
 * event.
 */
using System;
using JetBrains.Annotations;
using LoginScreen.LoginFlow.ClassroomCode;
using UI.UIElements;
using UnityEngine.UI;
using Zenject;

namespace LoginScreen.LoginFlow.CreateAccount
{
    public class CreateStudentConnectView : BaseLoginView, IClassroomCodeView
    {
        private ClassroomCodeView viewFacade;

        /// <summary>
        /// Zenject calls this on injection. Every forwarding member relies on viewFacade being set,
        /// so none of them may be used before this runs.
        /// </summary>
        [Inject]
        private void Construct(ClassroomCodeView view)
        {
            viewFacade = view;
        }
        
        public EditingAwareTextField CodeInput => viewFacade.CodeInput;
        public Button ConfirmBtn => viewFacade.ConfirmBtn;

        public string ClassroomCode
        {
            get => viewFacade.ClassroomCode;
            // Setting the code also hides the spinner, so clearing or restoring the code ends any
            // pending-check indicator.
            set
            {
                viewFacade.ClassroomCode = value;
                HideSpinner();
            }
        }

        public bool ConfirmBtnEnabled
        {
            get => viewFacade.ConfirmBtnEnabled;
            set => viewFacade.ConfirmBtnEnabled = value;
        }
        public bool InputEnabled
        {
            get => viewFacade.InputEnabled;
            set => viewFacade.InputEnabled = value;
        }

        public void HideSpinner()
        {
            viewFacade.HideSpinner();
        }

        public void ShowSpinner()
        {
            viewFacade.ShowSpinner();
        }

        public void ShowCorrectTick()
        {
            viewFacade.ShowCorrectTick();
        }

        public void ShowIncorrectCross()
        {
            viewFacade.ShowIncorrectCross();
        }

        /// <summary>
        /// Add and remove pass the handler to the inner view, so removing through this view
        /// detaches what was added through it.
        /// </summary>
        public event EventHandler EditingStarted
        {
            add => viewFacade.EditingStarted += value;
            remove => viewFacade.EditingStarted -= value;
        }

        public event EventHandler EditingFinished
        {
            add => viewFacade.EditingFinished += value;
            remove => viewFacade.EditingFinished -= value;
        }

        public event EventHandler ValueChangedEvent
        {
            add => viewFacade.ValueChangedEvent += value;
            remove => viewFacade.ValueChangedEvent -= value;
        }

        public event EventHandler GoBackEvent
        {
            add => viewFacade.GoBackEvent += value;
            remove => viewFacade.GoBackEvent -= value;
        }

        public event EventHandler ClassroomConfirmed
        {
            add => viewFacade.ClassroomConfirmed += value;
            remove => viewFacade.ClassroomConfirmed -= value;
        }

        public void GoBackClick()
        {
            viewFacade.GoBackClick();
        }

        public void ConfirmClick()
        {
            viewFacade.ConfirmClick();
        }

        public event EventHandler CreateGroupEvent;

        /// <summary>
        /// No caller appears in the code; the attribute marks the method as invoked implicitly. It
        /// raises CreateGroupEvent, which the connect controller maps to teacher sign-up.
        /// </summary>
        [UsedImplicitly]
        public void CreateGroup()
        {
            CreateGroupEvent?.Invoke(this, EventArgs.Empty);
        }
    }
}
