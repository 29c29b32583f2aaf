/*
 * Guest and demo buttons for the login screen, which set the popup state to GuestLogin or DemoMode
 * when clicked. EnableBtns switches the Button components on or off rather than changing their
 * interactable flag, and OnDestroy removes every listener added in Start.
 */
using Zenject;
using UnityEngine;
using UnityEngine.UI;

namespace LoginScreen.LoginFlow.SubComponents {
  public class DemoGuestBtnPanel : MonoBehaviour {
    #region Inspector Variables

    [SerializeField] private Button demoBtn;

    [SerializeField] private Button guestBtn;

    #endregion Inspector Variables

    private LoginPopupModel popupModel;

    [Inject]
    private void Construct(LoginPopupModel popupModel) {
      this.popupModel = popupModel;
    }

    public Button GuestBtn => guestBtn;

    void Start() {
      guestBtn.onClick.AddListener(() => { popupModel.CurrentState = LoginPopupModel.LoginPopupState.GuestLogin; });

      demoBtn.onClick.AddListener(() => { popupModel.CurrentState = LoginPopupModel.LoginPopupState.DemoMode; });
    }

    public void EnableBtns(bool isEnabled) {
      guestBtn.enabled = isEnabled;
      demoBtn.enabled = isEnabled;
    }

    void OnDestroy() {
      guestBtn.onClick.RemoveAllListeners();
      demoBtn.onClick.RemoveAllListeners();
    }
  }
}
