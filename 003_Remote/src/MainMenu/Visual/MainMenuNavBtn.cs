/*
 * A section button that swaps colors when selected. Start takes the button's selected color as the
 * tint for label and icon. Selecting turns the label and icon white, puts that color behind them,
 * and locks the button. Deselecting restores the tint, clears the background, and unlocks the
 * button.
 */
using Commands;
using MainMenu.Elements;
using TMPro;
using UI.UIElements.ButtonMenu;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace MainMenu.Visual
{
    public class MainMenuNavBtn : BaseMenuBtn<MainMenuSections>
    {
        [SerializeField] private Button button;
        [SerializeField] private TextMeshProUGUI label;
        [SerializeField] private Image icon;

        private Color btnColor;
        private IMainMenuElement buttonResult;
        private EnableDisableButtonCommand.Factory enableDisableFactory;

        [Inject]
        public void Construct(EnableDisableButtonCommand.Factory enableDisableFactory)
        {
            this.enableDisableFactory = enableDisableFactory;
        }

        public Button Button => button;

        public bool Enabled
        {
            // Each assignment creates and runs a new enable/disable command. The property has no
            // getter.
            set { enableDisableFactory.Create(Button, value).Execute(); }
        }

        private void Start()
        {
            btnColor = button.colors.selectedColor;
            label.color = btnColor;
            icon.color = btnColor;

            if (IsSelected)
                DoSelectImplementation();
        }

        protected override void DoSelectImplementation()
        {
            label.color = Color.white;
            icon.color = Color.white;

            var bc = button.colors;
            bc.normalColor = btnColor;
            // The disabled color is set too, because interactable is turned off next and a
            // non-interactable button shows its disabled color.
            bc.disabledColor = btnColor;
            button.colors = bc;
            button.interactable = false;
        }

        protected override void DoDeselectImplementation()
        {
            label.color = btnColor;
            icon.color = btnColor;

            var bc = button.colors;
            bc.normalColor = new Color(0, 0, 0, 0);
            button.colors = bc;
            button.interactable = true;
        }
    }
}
