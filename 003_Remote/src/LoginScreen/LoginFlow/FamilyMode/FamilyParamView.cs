/*
 * Shows one of three panels for the password setting (a slider panel, a login panel and a saved
 * panel) through an injected IDisplayPopupContent that fades the chosen one in. Construct must run
 * before Start, because Start uses the button command it creates to disable Save and reads the
 * slider's start value from FamilyModeModel. Slider changes and login submits are forwarded
 * straight from the inner components.
 */
using System;
using Commands;
using LoginScreen.LoginFlow.FamilyMode.Components;
using Remote.Family;
using UI.Behaviors.SliderButton;
using Utils.UI;
using Zenject;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace LoginScreen.LoginFlow.FamilyMode
{
    public class FamilyParamView : BaseLoginView
    {
        [SerializeField] private BaseSliderButton toggleButton = null;
        /// <summary>
        /// FormerlySerializedAs lets data serialized under the field name backToMenuBtn load into
        /// this field.
        /// </summary>
        [FormerlySerializedAs("backToMenuBtn")]
        [SerializeField] private Button saveChangesBtn = null;
        [SerializeField] private UserLoginControl loginControl = null;
        [SerializeField] private GameObject paramScreen = null;
        [SerializeField] private GameObject loginScreen = null;
        [SerializeField] private GameObject savedScreen = null;
        private EnableDisableButtonCommand enableButtonCommand;
        private IDisplayPopupContent fadeInOut;
        private FamilyModeModel familyModeModel;

        [Inject]
        public void Construct(FamilyModeModel familyModeModel, EnableDisableButtonCommand.Factory enableBtnFactory, IDisplayPopupContent fadeInOut)
        {
            this.fadeInOut = fadeInOut;
            this.familyModeModel = familyModeModel;
            // The command created for the save button is reused by Start and EnableSave, which set
            // IsEnabling and then run it.
            this.enableButtonCommand = enableBtnFactory.Create(this.saveChangesBtn, false);
        }

        public event EventHandler SaveParamClickEvent;

        private void Start()
        {
            this.enableButtonCommand.IsEnabling = false;
            this.enableButtonCommand.Execute();
            this.toggleButton.ToggledOn = familyModeModel.RequirePassword;
            this.saveChangesBtn.onClick.AddListener(() => { this.SaveParamClickEvent?.Invoke(this, EventArgs.Empty); });
            ShowScreen(FamilyParamController.FamilyParamScreen.ParamScreen);
        }

        public event EventHandler<LoginRequestData> LoginSubmitEvent
        {
            add => this.loginControl.LoginSubmitEvent += value;
            remove => this.loginControl.LoginSubmitEvent -= value;
        }

        public void RefreshButton()
        {
            // Resets the slider to the stored setting, whatever position the user had switched it
            // to.
            toggleButton.ToggledOn = familyModeModel.RequirePassword;
        }

        public void EnableSave(bool isEnabled)
        {
            this.enableButtonCommand.IsEnabling = isEnabled;
            this.enableButtonCommand.Execute();
        }

        public void HideAllScreens()
        {
            // All three panels are switched off directly, with no fade.
            loginScreen.SetActive(false);
            paramScreen.SetActive(false);
            savedScreen.SetActive(false);
        }

        public void ShowScreen(FamilyParamController.FamilyParamScreen screen)
        {
            // Hiding everything first leaves only the panel handed to fadeInOut visible once it is
            // shown.
            HideAllScreens();
            switch (screen)
            {
                case FamilyParamController.FamilyParamScreen.LoginScreen:
                    this.fadeInOut.Initialize(this.loginScreen);
                    break;
                case FamilyParamController.FamilyParamScreen.ParamScreen:
                    this.fadeInOut.Initialize(this.paramScreen);
                    break;
                case FamilyParamController.FamilyParamScreen.SavedScreen:
                    this.fadeInOut.Initialize(this.savedScreen);
                    // Clearing the login fields here means the credentials typed for the save are
                    // gone once the saved panel appears.
                    this.loginControl.Clear();
                    break;
            }
            
            this.fadeInOut.Show();
        }

        private void OnDestroy()
        {
            this.saveChangesBtn.onClick.RemoveAllListeners();
        }

        /// <summary>
        /// Subscriptions go to the slider component, which raises the event with its new on or off
        /// value.
        /// </summary>
        public event EventHandler<bool> SliderSwitched
        {
            add => this.toggleButton.SliderSwitched += value;
            remove => this.toggleButton.SliderSwitched -= value;
        }
    }
}
