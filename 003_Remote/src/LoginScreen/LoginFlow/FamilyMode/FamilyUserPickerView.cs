/*
 * View for picking, adding and removing family users, built from three canvas-group panels. The
 * picker lists users, the sky panel asks for a password or a removal confirmation, and the login
 * panel adds a user. SwitchToPanel fades the previous panel out and the new one in. Each user
 * button's select or remove event decides whether a password is needed, based on the model's
 * RequirePassword, the user's parent flag and, for login, whether a refresh token exists. The view
 * takes no action itself: it raises login, add-user, password, remove, forgot-credentials and
 * create-account events for its subscribers.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using I2.Loc;
using LoginScreen.LoginFlow.FamilyMode.Components;
using Remote.Family;
using TMPro;
using UI.BlockUI;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace LoginScreen.LoginFlow.FamilyMode
{
    public class FamilyUserPickerView : BaseLoginView
    {
        //Remove user/password
        [Header("SkyPanel")]
        [SerializeField] private CanvasGroup skyPanelCanvas;
        [SerializeField] private Localize skyFieldLocalization;
        [SerializeField] private FamilyUserIcon familyUserIcon;
        [SerializeField] private Button skyBackBtn;
        
        //User picker and add user
        [Header("UserPickerPanel")]
        [SerializeField] private CanvasGroup userPickerPanelCanvas;
        [SerializeField] private RectTransform userBtnContainer;
        [SerializeField] private Button newUserBtn;

        //Password pannel
        [Header("PasswordPanel")]
        [SerializeField] private RectTransform passwordFieldContainer;
        [SerializeField] private TMP_InputField inputPassField;
        [SerializeField] private Button confirmPasswordBtn;

        //Mini Panel with confirm and cancel btns
        [Header("Confirm cancel buttons")]
        [SerializeField] private RectTransform confirmBtnContainer;
        [SerializeField] private Button removeCancelBtn;
        [SerializeField] private Button removeConfirmBtn;

        //Create user panel
        [Header("LoginPanel")]
        [SerializeField] private CanvasGroup loginPanelCanvas;
        [SerializeField] private UserLoginControl userLoginControl;
        [SerializeField] private Button loginBackBtn;
        [SerializeField] private Button createAccountBtn;

        /// <summary>
        /// Holds the buttons of the current list and is cleared and refilled on every rebuild.
        /// </summary>
        private readonly IList<FamilyUserBtn> userBtns = new List<FamilyUserBtn>();
        private FamilyUserBtn.Factory btnFactory;
        /// <summary>
        /// Assigned only when a fade-in completes, so during a transition it still points at the
        /// previous panel.
        /// </summary>
        private CanvasGroup currentCanvas;
        /// <summary>
        /// Set by each password prompt and sent with every PasswordRequest, so handlers know
        /// whether the password is for connecting or for removing.
        /// </summary>
        private PasswordRequestType currentRequestType;
        private FamilyModeModel familyModeModel;
        private FamilyUserStub selectedUser;
        
        private UIShieldManager shieldManager;

        public event EventHandler<FamilyUserStub> RemoveUserWithoutPasswordEvent;
        public event EventHandler<string[]> AddUserEvent;
        public event EventHandler<PasswordRequest> PasswordSubmitEvent;
        public event EventHandler ForgotCredentialsEvent;
        public event EventHandler CreateAccountEvent;

        public event EventHandler<FamilyUserStub> LoginUserEvent;

        [Inject]
        public void Construct(FamilyUserBtn.Factory btnFactory, FamilyModeModel familyModeModel, UIShieldManager shieldManager)
        {
            this.btnFactory = btnFactory;
            this.familyModeModel = familyModeModel;
            
            this.shieldManager = shieldManager;
        }

        protected override Vector2 ContainerMargin => new Vector2(0f, 84f);

        public FamilyUserStub SelectedUser
        {
            get => selectedUser;
            // Setting the selected user also refreshes the sky panel's icon, so prompts show the
            // user being acted on.
            set
            {
                selectedUser = value;
                familyUserIcon.User = selectedUser;
            }
        }

        private void Start()
        {
            // The picker starts transparent but active, while the sky and login panels start
            // inactive. currentCanvas is still null, so the first SwitchToPanel fades in its
            // target without fading anything out.
            userPickerPanelCanvas.alpha = 0f;
            skyPanelCanvas.gameObject.SetActive(false);
            loginPanelCanvas.gameObject.SetActive(false);

            newUserBtn.onClick.AddListener(ShowNewConnection);
            removeCancelBtn.onClick.AddListener(() => { ShowUserPicker(); });
            skyBackBtn.onClick.AddListener(() => { ShowUserPicker(); });
            loginBackBtn.onClick.AddListener(() => { ShowUserPicker(); });

            // Removal without a password sends SelectedUser, which OnUserRemoveClick set when the
            // remove button was pressed.
            removeConfirmBtn.onClick.AddListener(() => RemoveUserWithoutPasswordEvent?.Invoke(this, SelectedUser));
            confirmPasswordBtn.onClick.AddListener(() => PasswordSubmitEvent?.Invoke(this, new PasswordRequest(inputPassField.text, currentRequestType)));

            userLoginControl.ForgotCredentialsEvent += OnForgotCredentials;
            userLoginControl.LoginSubmitEvent += OnLoginSubmit;

            // The confirm button stays non-interactable while the password field is empty.
            inputPassField.onValueChanged.AddListener(text => confirmPasswordBtn.interactable = !string.IsNullOrEmpty(text));
            inputPassField.onEndEdit.AddListener(a => OnPasswordEndEdit());
            
            createAccountBtn.onClick.AddListener(CreateAccount);
        }

        private void OnDestroy()
        {
            userLoginControl.ForgotCredentialsEvent -= OnForgotCredentials;
            userLoginControl.LoginSubmitEvent -= OnLoginSubmit;

            removeConfirmBtn.onClick.RemoveAllListeners();
            confirmPasswordBtn.onClick.RemoveAllListeners();
            newUserBtn.onClick.RemoveAllListeners();
            removeCancelBtn.onClick.RemoveAllListeners();
            skyBackBtn.onClick.RemoveAllListeners();
            loginBackBtn.onClick.RemoveAllListeners();

            inputPassField.onValueChanged.RemoveAllListeners();
            inputPassField.onEndEdit.RemoveAllListeners();
            createAccountBtn.onClick.RemoveAllListeners();
        }
        
        private void CreateAccount()
        {
            CreateAccountEvent?.Invoke(this, EventArgs.Empty);
        }

        private void OnForgotCredentials(object sender, EventArgs e)
        {
            ForgotCredentialsEvent?.Invoke(this, EventArgs.Empty);
        }

        private void OnLoginSubmit(object sender, LoginRequestData e)
        {
            // The login data is flattened into a two-element array: index 0 holds the username and
            // index 1 the password.
            AddUserEvent?.Invoke(this, new[] {e.Username, e.Password});
        }

        private void OnPasswordEndEdit()
        {
            // Submits only when the shield is inactive, confirm is interactable and Enter was
            // pressed in this frame, so a plain focus loss does not send the password.
            if (!shieldManager.IsShieldActive && confirmPasswordBtn.interactable)
            {
                if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
                {
                    PasswordSubmitEvent?.Invoke(this, new PasswordRequest(inputPassField.text, currentRequestType));
                }
            }
        }

        /// <summary>
        /// The buttons are rebuilt only when asked. The back and cancel buttons call this without
        /// refreshing, so the existing list stays.
        /// </summary>
        public void ShowUserPicker(bool refreshList = false)
        {
            if (refreshList)
            {
                GenerateUserBtnList();
            }

            SwitchToPanel(userPickerPanelCanvas);
        }

        public void ShowPasswordToConnect()
        {
            currentRequestType = PasswordRequestType.Connect;

            // The connect prompt uses a term with no parameter, unlike the remove prompt, which
            // fills in the user's display name.
            skyFieldLocalization.Term = "305_sk_password_connect";
            
            SwitchToPanel(skyPanelCanvas);
            // The sky panel shows either the password field or the confirm/cancel pair. Here it is
            // the password field, cleared and with confirm disabled until something is typed.
            confirmBtnContainer.gameObject.SetActive(false);
            passwordFieldContainer.gameObject.SetActive(true);
            inputPassField.text = "";
            confirmPasswordBtn.interactable = false;
        }
        
        public void ShowPasswordToRemove()
        {
            currentRequestType = PasswordRequestType.Remove;
            
            // Reads SelectedUser, so a user has to be selected first, as OnUserRemoveClick does
            // before calling this.
            skyFieldLocalization
                .GetComponent<LocalizationParamsManager>()
                .SetParameterValue("displayname", SelectedUser.DisplayName, true);
            skyFieldLocalization.Term = "305_sk_password_remove";
            
            SwitchToPanel(skyPanelCanvas);
            
            confirmBtnContainer.gameObject.SetActive(false);
            passwordFieldContainer.gameObject.SetActive(true);
            inputPassField.text = "";
            confirmPasswordBtn.interactable = false;
        }
        
        public void ShowRemoveConfirm()
        {
            skyFieldLocalization.Term = "305_sk_confirm_remove";
            
            SwitchToPanel(skyPanelCanvas);
            
            // Without a password, removal is confirmed by button, so the pair is shown and the
            // password field is hidden.
            confirmBtnContainer.gameObject.SetActive(true);
            passwordFieldContainer.gameObject.SetActive(false);
        }

        public void ShowNewConnection()
        {
            userLoginControl.Clear();
            
            SwitchToPanel(loginPanelCanvas);
        }

        /// <summary>
        /// If the target is already current, this returns at once, but callers still adjust the sky
        /// panel's containers afterwards. Otherwise the old panel becomes non-interactable, fades
        /// out over 0.4 s and is then deactivated. The new one starts transparent, non-interactable
        /// and active, fades in over 0.8 s, and only then becomes interactable and current. The
        /// fade-out callback reads currentCanvas when it fires, at 0.4 s, and still finds the old
        /// panel because the new one is assigned at 0.8 s.
        /// </summary>
        private void SwitchToPanel(CanvasGroup newCanvas)
        {
            
            if (currentCanvas != null)
            {
                if (currentCanvas == newCanvas)
                {
                    return;
                }
                currentCanvas.interactable = false;
                currentCanvas.DOFade(0f, 0.4f).OnComplete(() => { currentCanvas.gameObject.SetActive(false); });
            }

            newCanvas.interactable = false;
            newCanvas.alpha = 0f;
            newCanvas.gameObject.SetActive(true);
            newCanvas.DOFade(1f, 0.8f).OnComplete(() =>
            {
                newCanvas.interactable = true;
                currentCanvas = newCanvas;
            });
        }

        private void OnUserRemoveClick(FamilyUserStub e)
        {
            SelectedUser = e;

            // A password is asked for removal when the model requires passwords or the user is a
            // parent. Otherwise a simple confirmation is shown.
            if (familyModeModel.RequirePassword || e.IsParent)
            {
                ShowPasswordToRemove();
            }
            else
            {
                ShowRemoveConfirm();
            }
        }

        private void GenerateUserBtnList()
        {
            //Destroy previous children
            foreach (Transform child in userBtnContainer)
            {
                // Unity's Destroy is deferred to the end of the frame, so the old children are
                // still in the container while the new buttons are added after them.
                Destroy(child.gameObject);
            }

            userBtns.Clear();

            foreach (var user in familyModeModel.FamilyUsers)
            {
                FamilyUserBtn btn = btnFactory.Create(user);

                btn.UserSelectedEvent.AddListener(OnUserSelected);
                btn.UserRemoveEvent.AddListener(OnUserRemoveClick);

                // Buttons are parented in the order of the model's FamilyUsers, which sets their
                // order in the container.
                btn.transform.SetParent(userBtnContainer);

                userBtns.Add(btn);
            }
        }

        private void OnUserSelected(FamilyUserStub e)
        {
            SelectedUser = e;

            // A password is needed if the model requires it, the user is a parent, or no refresh
            // token is stored. For example, a student with a stored token and no password
            // requirement logs in directly through LoginUserEvent.
            if (familyModeModel.RequirePassword || e.IsParent || e.RefreshToken == null)
            {
                ShowPasswordToConnect();
            }
            else
            {
                LoginUserEvent?.Invoke(this, e);
            }
        }

        /// <summary>
        /// Immutable pair of the typed password and its purpose, raised with PasswordSubmitEvent.
        /// </summary>
        public struct PasswordRequest
        {
            public readonly string Password;
            public readonly PasswordRequestType RequestType;
        
            public PasswordRequest(string password, PasswordRequestType requestType)
            {
                Password = password;
                RequestType = requestType;
            }
        }
        
        /// <summary>
        /// Purpose of a password prompt, with explicit values: Remove is 0, Connect is 1.
        /// </summary>
        public enum PasswordRequestType
        {
            Remove = 0,
            Connect = 1,
        }
    }
}
