/*
 * Login-screen panel that shows whether family mode is on and lets the user toggle it or open its
 * settings, all through the injected popup model. Construct subscribes to the account-creation
 * waiting event. Start captures the inactive colours and label offset from the scene, applies the
 * model's current mode, wires both buttons and subscribes to mode changes. Clicks only set the
 * model's state, and the panel restyles solely through the mode change event. OnDestroy
 * unsubscribes from both model events and removes both button listeners.
 */
using I2.Loc;
using LoginScreen.LoginFlow;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace LoginScreen.LoginFlow.FamilyMode.Components
{
    public class LoginFamilyPanel : MonoBehaviour
    {
        [SerializeField] private GameObject notificationPanel;
        
        [SerializeField] private TextMeshProUGUI panelLabel;
        
        [SerializeField] private Button paramButton;
        
        [SerializeField] private Button toggleFamilyBtn;
        [SerializeField] private TextMeshProUGUI toggleBtnLabel;
        [SerializeField] private Image backgroundImage;

        [SerializeField] private RectTransform btnPanelTransform;

        private Color32 inactiveBackgroundColor;
        private Color32 inactiveButtonColor;
        private Vector2 inactiveLabelOffsetMin;
        private bool isPanelFamilyMode;
        private LoginPopupModel popupModel;

        [Inject]
        private void Construct(LoginPopupModel popupModel)
        {
            this.popupModel = popupModel;

            popupModel.WaitingForAccountCreationEvent += OnWaitingForAccountCreationChanged;
        }

        private void Start()
        {
            paramButton.gameObject.SetActive(false);
            notificationPanel.SetActive(false);
            
            // These inactive values must be read before ToggleStyle runs, because
            // ToggleStyle(false) restores them. If the model started in family mode and they were
            // read afterwards, they would capture the family-mode offset and colours instead.
            inactiveLabelOffsetMin = panelLabel.GetComponent<RectTransform>().offsetMin;
            inactiveBackgroundColor = backgroundImage.color;
            inactiveButtonColor = toggleFamilyBtn.GetComponent<Image>().color;
            
            ToggleStyle(popupModel.IsFamilyMode);

            toggleFamilyBtn.onClick.AddListener(OnFamilyToggleClick);
            paramButton.onClick.AddListener(OnParamClick);

            popupModel.FamilyModeChangeEvent += OnFamilyModeChange;
        }

        private void OnEnable()
        {
            // A logged-in user or active family mode hides the account notification on enable.
            // Otherwise the notification keeps whatever state it was last given.
            if (popupModel.LoggedInUser != null || popupModel.IsFamilyMode)
            {
                ShowAccountNotification(false);
            }
        }

        private void OnWaitingForAccountCreationChanged(object sender, bool e)
        {
            ShowAccountNotification(e);
        }

        private void ShowAccountNotification(bool isShown)
        {
            //Shift panel according to notification panel size
            btnPanelTransform.offsetMax = isShown ? new Vector2(-100f, 0f) : new Vector2(0f, 0f);
            
            notificationPanel.SetActive(isShown);
        }

        private void OnParamClick()
        {
            popupModel.CurrentState = LoginPopupModel.LoginPopupState.Family_Param;
        }

        private void OnFamilyModeChange(object sender, bool e)
        {
            // Restyles only when the new value differs from the mode the panel last applied, so
            // repeated events with the same value change nothing.
            if (isPanelFamilyMode != e)
            {
                ToggleStyle(e);
            }
        }

        private void OnFamilyToggleClick()
        {
            // The toggle never flips the mode directly. With family mode on it moves the popup to
            // Default, otherwise to Family_Pick.
            popupModel.CurrentState = popupModel.IsFamilyMode
                ? LoginPopupModel.LoginPopupState.Default
                : LoginPopupModel.LoginPopupState.Family_Pick;
        }

        private void OnDestroy()
        {
            popupModel.WaitingForAccountCreationEvent -= OnWaitingForAccountCreationChanged;
            popupModel.FamilyModeChangeEvent -= OnFamilyModeChange;

            toggleFamilyBtn.onClick.RemoveListener(OnFamilyToggleClick);
            paramButton.onClick.RemoveListener(OnParamClick);
        }

        /// <summary>
        /// Applies the whole look for one mode: the label and button localization terms, the label
        /// offset, the settings button's visibility, and the button and background colours. The
        /// inactive offset and colours come from fields filled in Start, so calling this before
        /// Start applies their default zero values.
        /// </summary>
        public void ToggleStyle(bool isFamilyModeActive)
        {
            isPanelFamilyMode = isFamilyModeActive;

            panelLabel.GetComponent<Localize>().Term =
                isFamilyModeActive ? "305_family_mode_is_activated" : "305_use_at_home";
            panelLabel.GetComponent<RectTransform>().offsetMin =
                isFamilyModeActive ? new Vector2(95f, 38f) : inactiveLabelOffsetMin;
            
            
            paramButton.gameObject.SetActive(isFamilyModeActive);

            toggleBtnLabel.GetComponent<Localize>().Term =
                isFamilyModeActive ? "305_deactivate_family_mode" : "305_activate_family_mode";
            toggleFamilyBtn.GetComponent<Image>().color = isFamilyModeActive
                ? new Color32(36, 115, 86, 255)
                : inactiveButtonColor;

            backgroundImage.color = isFamilyModeActive ? new Color32(8, 64, 47, 255) : inactiveBackgroundColor;
        }
    }
}
