/*
 * News popup view. Setting Data copies the title and content into the two text fields, and the
 * done button raises CloseViewEvent, leaving the closing to the listener. The listener is added in
 * the Zenject-injected Construct method rather than in Start, so it is in place as soon as
 * injection runs.
 */
using System;
using JetBrains.Annotations;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace LoginScreen.LoginFlow.GenericNews {
  public class GenericNewsView : BaseLoginView {
    #region Inspector Variables

    [SerializeField] private TextMeshProUGUI contentTextField;

    [SerializeField] private Button doneBtn;

    [SerializeField] private GameObject newsPanel;

    [SerializeField] private TextMeshProUGUI titleTextField;

    #endregion Inspector Variables

    private GenericNewsModel model;

    //--- Button ---------------------------------------

    public Button DoneBtn => doneBtn;

    [Inject]
    private void Construct() {
      doneBtn.onClick.AddListener(() => { CloseViewEvent?.Invoke(this, EventArgs.Empty); });
    }

    protected override Vector2 ContainerSize => new Vector2(650f, 345f);

    // ---------------------------------------------------
    // Model

    #region Nested type: GenericNewsModel

    public struct GenericNewsModel {
      public readonly string Title;
      public readonly string Content;

      public GenericNewsModel(string title, string content) {
        Title = title;
        Content = content;
      }
    }

    #endregion

    /// <summary>
    /// Write-only: assigning a new model immediately overwrites both displayed texts and also keeps
    /// the struct in model.
    /// </summary>
    public GenericNewsModel Data {
      set {
        model = value;
        titleTextField.text = model.Title;
        contentTextField.text = model.Content;
      }
    }

    public event EventHandler CloseViewEvent;

    #region Nested type: Factory

    public class Factory : PlaceholderFactory<GenericNewsView> {
      [Inject]
      public Factory() { }
    }

    #endregion
  }
}
