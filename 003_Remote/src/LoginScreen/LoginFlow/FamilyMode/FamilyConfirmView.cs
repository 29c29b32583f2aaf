/*
 * Family-mode confirmation view that turns three button clicks into two events: the back and
 * back-to-menu buttons both raise BackToMenuEvent, and the activate button raises
 * ActivateFamilyModeEvent. Listeners are added in Start and all removed in OnDestroy, so the
 * view's own lambdas do not outlive it.
 */
using System;
using UnityEngine.UI;

namespace LoginScreen.LoginFlow.FamilyMode {
  public class FamilyConfirmView : BaseLoginView {
    #region Inspector Variables

    [UnityEngine.SerializeField]
    private Button backBtn;
    
    [UnityEngine.SerializeField]
    private Button backToMenuBtn;

    [UnityEngine.SerializeField]
    private Button activateBtn;

    #endregion Inspector Variables

    public event EventHandler ActivateFamilyModeEvent;
    public event EventHandler BackToMenuEvent;

    void Start() {
      backToMenuBtn.onClick.AddListener(() => { BackToMenuEvent?.Invoke(this, EventArgs.Empty); });
      
      backBtn.onClick.AddListener(() => { BackToMenuEvent?.Invoke(this, EventArgs.Empty); });
      
      activateBtn.onClick.AddListener(() => { ActivateFamilyModeEvent?.Invoke(this, EventArgs.Empty); });
    }

    void OnDestroy() {
      backToMenuBtn.onClick.RemoveAllListeners();
      backBtn.onClick.RemoveAllListeners();
      activateBtn.onClick.RemoveAllListeners();
    }
  }
}
