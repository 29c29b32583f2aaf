/*
 * Wraps the classroom code input, confirm button and validation spinner behind IClassroomCodeView,
 * and shows or hides itself through an IDisplayPopupContent set up with its own GameObject.
 * Input-field events are re-raised as the view's own events with the view as sender, and clicks
 * become GoBackEvent and ClassroomConfirmed, so a controller deals only with this interface. Each
 * change to the confirm button's enabled state runs a fresh EnableDisableButtonCommand.
 */
using System;
using UI.UIElements;
using UI.UIElements.Popup;
using Utils.UI;
using Zenject;
using JetBrains.Annotations;
using RSG;
using UnityEngine;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;

namespace LoginScreen.LoginFlow.ClassroomCode
{
    public class ClassroomCodeView : MonoBehaviour, IClassroomCodeView
    {
        /// <summary>
        /// Zenject factory that creates the view through the container.
        /// </summary>
        public class Factory : PlaceholderFactory<ClassroomCodeView> { }

        [SerializeField] private EditingAwareTextField codeInput;
        [SerializeField] private Button confirmBtn;
        [SerializeField] private SpinValidateField spinner;

        private IDisplayPopupContent contentDisplayer;
        private Commands.EnableDisableButtonCommand.Factory enableBtnFactory;

        [Inject]
        public void Construct(Commands.EnableDisableButtonCommand.Factory enableBtnFactory, IDisplayPopupContent contentDisplayer)
        {
            this.enableBtnFactory = enableBtnFactory;
            this.contentDisplayer = contentDisplayer;
            this.contentDisplayer.Initialize(gameObject);
            // Starts with confirm disabled; this goes through the setter, so a command runs only
            // if the button is currently enabled.
            ConfirmBtnEnabled = false;
            // Clicking the button raises ClassroomConfirmed through ConfirmClick.
            confirmBtn.onClick.AddListener(ConfirmClick);

            codeInput.EditingStartedEvent += OnEditingStartedEvent;
            codeInput.EditingFinishedEvent += OnEditingFinishedEvent;
            codeInput.ValueChangedEvent += OnValueChanged;
        }

        public EditingAwareTextField CodeInput => codeInput;

        public Button ConfirmBtn => confirmBtn;

        public string ClassroomCode
        {
            get => codeInput.Text;
            set => codeInput.Text = value;
        }
        public bool ConfirmBtnEnabled
        {
            get => confirmBtn.enabled;
            set
            {
                // Skipping an unchanged value avoids running a command that would change nothing.
                if (value == confirmBtn.enabled)
                {
                    return;
                }
                // The getter reads confirmBtn.enabled, so it reports whatever state the command
                // leaves the button in.
                enableBtnFactory.Create(confirmBtn, value).Execute();
            }
        }

        public bool InputEnabled { get => codeInput.Interactable; set => codeInput.Interactable = value; }

        public void HideSpinner() { spinner.Hide(); }
        public void ShowSpinner() { spinner.DoSpin(); }
        public void ShowCorrectTick() { spinner.DoCorrect(); }
        public void ShowIncorrectCross() { spinner.DoWrong(); }

        public IPromise Show() => contentDisplayer.Show();
        public IPromise Hide()
        {
            // Cleared before hiding so the next Show starts with an empty field.
            codeInput.Text = "";
            return contentDisplayer.Hide(false);
        }

        /// <summary>
        /// Each event is raised with this view as sender, not the text field.
        /// </summary>
        public event EventHandler EditingStarted, EditingFinished, ValueChangedEvent, GoBackEvent, ClassroomConfirmed;

        /// <summary>
        /// Nothing in this class calls it; it is the only source of GoBackEvent here.
        /// </summary>
        [UsedImplicitly]
        public void GoBackClick() { GoBackEvent?.Invoke(this, EventArgs.Empty);}

        [UsedImplicitly]
        public void ConfirmClick() { ClassroomConfirmed?.Invoke(this, EventArgs.Empty); }

        private void OnEditingFinishedEvent(object sender, EventArgs e) { EditingFinished?.Invoke(this, EventArgs.Empty); }
        private void OnValueChanged(object sender, EventArgs e) { ValueChangedEvent?.Invoke(this, EventArgs.Empty); }
        private void OnEditingStartedEvent(object sender, EventArgs e) { EditingStarted?.Invoke(this, EventArgs.Empty); }
    }
}
