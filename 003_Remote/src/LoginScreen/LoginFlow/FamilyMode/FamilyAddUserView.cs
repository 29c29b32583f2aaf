/*
 * Prompt view with yes and no buttons. Start wires each button to ConfirmEvent, passing true for
 * yes and false for no, and nothing happens when no listener is attached.
 */
using System;
using UnityEngine.UI;

namespace LoginScreen.LoginFlow.FamilyMode {
  public class FamilyAddUserView : BaseLoginView {
    #region Inspector Variables

    [UnityEngine.SerializeField]
    private Button noBtn;

    [UnityEngine.SerializeField]
    private Button yesBtn;

    #endregion Inspector Variables

    public event EventHandler<bool> ConfirmEvent;
    
    void Start() {
      noBtn.onClick.AddListener(() => {
        ConfirmEvent?.Invoke(this, false);
      });
      
      yesBtn.onClick.AddListener(() => {
        ConfirmEvent?.Invoke(this, true);
      });
    }
  }
}
