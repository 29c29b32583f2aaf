/*
 * Login view that hosts the username and password control and exposes that control's button and
 * input fields. ShowPanel activates and enables the fields, and shows the account-created
 * container only while the popup state is NewAccountCreated, which is why it reads the injected
 * popup model. The container is sized 315 by 330 with a 140 by 42 margin.
 */
using System.Diagnostics.CodeAnalysis;
using LoginScreen.LoginFlow.FamilyMode.Components;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace LoginScreen.LoginFlow.Login {
  [SuppressMessage("ReSharper", "MergeConditionalExpression")]
  public class LoginView : BaseLoginView {
    #region Inspector Variables

    [SerializeField] private GameObject accountCreateContainer;

    [SerializeField] private UserLoginControl fieldsPanel;

    #endregion Inspector Variables

    private LoginPopupModel popupModel;

    [Inject]
    private void Construct(LoginPopupModel popupModel = null) {
      this.popupModel = popupModel;
    }

    public Button ConfirmButton => FieldsPanel.ConfirmButton;

    public TMP_InputField NameInput => FieldsPanel.UsernameInput;

    public TMP_InputField PasswordInput => FieldsPanel.PasswordInput;

    protected override Vector2 ContainerSize => new Vector2(315f, 330f);

    protected override Vector2 ContainerMargin => new Vector2(140f, 42f);

    public UserLoginControl FieldsPanel => fieldsPanel;

    void Start() {
      FieldsPanel.gameObject.SetActive(true);
    }

    public void ShowPanel() {
      FieldsPanel.gameObject.SetActive(true);
      accountCreateContainer.gameObject.SetActive(
        popupModel.CurrentState == LoginPopupModel.LoginPopupState.NewAccountCreated
      );

      FieldsPanel.EnableLoginFields(true);
    }
  }
}
