/*
 * Teacher-mode view: GoBackClick, marked as used implicitly, raises GoBackEvent, and the container
 * is sized 640 by 305.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;

namespace LoginScreen.LoginFlow.TeacherMode {
  public class TeacherModeView : BaseLoginView {
    #region UIEvents
    [UsedImplicitly]
    public void GoBackClick() {
      GoBackEvent?.Invoke(this, EventArgs.Empty);
    }
    #endregion UIEvents
    
    public event EventHandler GoBackEvent;
    
    protected override Vector2 ContainerSize => new Vector2(640f, 305f);
  }
}
