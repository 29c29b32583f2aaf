/*
 * Forgot-password view: GoBackClick, marked as used implicitly because no code here calls it,
 * raises GoBackEvent, and the container is sized 590 by 227.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;

namespace LoginScreen.LoginFlow.ForgotPassword {
  public class ForgotPasswordView : BaseLoginView {
    #region UIEvents

    [UsedImplicitlyAttribute]
    public void GoBackClick() {
      GoBackEvent?.Invoke(this, EventArgs.Empty);
    }

    #endregion UIEvents

    public event EventHandler GoBackEvent;

    protected override Vector2 ContainerSize => new Vector2(590f, 227f);
  }
}
