/*
 * Guest login view. The confirm button raises JoinClassEvent with the raw text of the access-code
 * field, leaving trimming and checks to the listener. GoBackClick, marked as used implicitly,
 * raises GoBackEvent, and the container is sized 640 by 280.
 */
using System;
using JetBrains.Annotations;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace LoginScreen.LoginFlow.GuestLogin {
  
  public class GuestLoginView : BaseLoginView {
    #region Inspector Variables

    [SerializeField] private TMP_InputField accessCodeInput;

    [SerializeField] private Button confirmBtn;

    #endregion Inspector Variables

    public TMP_InputField AccessCodeInput => accessCodeInput;

    public Button ConfirmBtn => confirmBtn;

    protected override Vector2 ContainerSize => new Vector2(640f, 280f);

    void Start() {
      confirmBtn.onClick.AddListener(() => { JoinClassEvent?.Invoke(this, accessCodeInput.text); });
    }

    public event EventHandler<string> JoinClassEvent;

    #region UIEvents

    [UsedImplicitlyAttribute]
    public void GoBackClick() {
      GoBackEvent?.Invoke(this, EventArgs.Empty);
    }

    #endregion UIEvents

    public event EventHandler GoBackEvent;
  }
}
