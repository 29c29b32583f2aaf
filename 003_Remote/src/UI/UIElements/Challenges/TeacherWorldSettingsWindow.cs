/*
 * Edits a world's name, description and public flag in a single-use window. Construct fills the
 * fields from the injected world and wires the two buttons and the slider. The slider only updates
 * a local value and its label. Accept copies all three values back onto the world, hides the
 * window and starts the save command, whose failure is only logged. Cancel just hides the window.
 */
using I2.Loc;
using TMPro;
using UI.Behaviors;
using UI.Behaviors.SliderButton;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Worlds.Interfaces;
using WorldEditing.Commands;
using WorldEditing.UIElements;
using Zenject;

namespace UI.UIElements.Challenges
{
    public class TeacherWorldSettingsWindow : SingleUseUIWindow
    {
        [SerializeField] private TextMeshProUGUI windowLabel;

        [SerializeField] private TMP_InputField nameField;
        [SerializeField] private TMP_InputField descriptionField;
        [SerializeField] private Button acceptButton;
        [SerializeField] private Button cancelButton;
        [SerializeField] private SliderButton publicControl;
        [SerializeField] private TextMeshProUGUI publicTextField;

        /// <summary>
        /// Pending public setting, written to the world only when accept is pressed.
        /// </summary>
        private bool publicValue;
        private IUIManager uiManager;

        private IWorldModel world;
        private ISaveWorldCommand saveWorldCommand;

        [Inject]
        public void Construct(IWorldModel world, IUIManager uiManager, ISaveWorldCommand saveWorldCommand)
        {
            this.world = world;
            this.uiManager = uiManager;
            this.saveWorldCommand = saveWorldCommand;

            nameField.text = world.Name;
            descriptionField.text = world.Description;
            publicValue = world.Public;
            publicControl.ToggledOn = publicValue;
            // The label reuses the success and failure translation keys to show the public state.
            publicTextField.text = LocalizationManager.GetTranslation(publicValue ? "success" : "failure");

            acceptButton.onClick.AddListener(AcceptButtonClicked);
            cancelButton.onClick.AddListener(CancelButtonClicked);

            publicControl.SliderSwitched += OnPublicSliderSwitched;
        }

        private void OnPublicSliderSwitched(object sender, bool e)
        {
            publicValue = e;
            publicTextField.text = LocalizationManager.GetTranslation(e ? "success" : "failure");
        }

        private void OnDestroy()
        {
            acceptButton.onClick.RemoveListener(AcceptButtonClicked);
            publicControl.SliderSwitched -= OnPublicSliderSwitched;
        }

        private void AcceptButtonClicked()
        {
            world.Name = nameField.text;
            world.Description = descriptionField.text;
            world.Public = publicValue;

            // Hiding does not wait for the save, which runs afterwards and is only logged if it
            // fails.
            uiManager.HideWindow(this);

            saveWorldCommand.Execute()
                .Catch(Debug.LogException);
        }

        /// <summary>
        /// Nothing has been copied to the world yet, so cancelling leaves it unchanged.
        /// </summary>
        private void CancelButtonClicked()
        {
            uiManager.HideWindow(this);
        }


        public class Factory : PlaceholderFactory<TeacherWorldSettingsWindow>
        {
        }
    }
}
