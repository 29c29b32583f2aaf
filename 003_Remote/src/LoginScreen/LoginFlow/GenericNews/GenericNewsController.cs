/*
 * Decides whether to show a news popup after login, and when it does, waits for the user to close
 * it before moving the popup to LoginFinished. The news text comes from Unity RemoteSettings in
 * the current language. It is skipped when the user's data blocks news, when the content is the
 * string "0", or when its hash matches the one stored on the user.
 */
using System;
using RSG;
using UI;
using UI.UIElements.Buttons;
using UnityEngine;
using Utils;
using Zenject;
using AssetBundles;

namespace LoginScreen.LoginFlow.GenericNews {
  
  public class GenericNewsController : BaseLoginController<GenericNewsView, BaseLoginView.Factory<GenericNewsView>>,
    IPopupContentController {
    private readonly App.ILanguageManager languageManager;
    private readonly Remote.ILoginManager loginManager;
    private readonly LoginPopupModel popupModel;

    private bool isInitialized;
    private bool isNeeded;
    private string langSuffix;
    private Promise newsReadPromise;
    private string remoteContent;
    private int remoteHash;

    [Inject]
    public GenericNewsController(
      Remote.ILoginManager loginManager,
      App.ILanguageManager languageManager,
      LoginPopupModel popupModel,
      BaseLoginView.Factory<GenericNewsView> viewFactory) : base(viewFactory) {
      this.loginManager = loginManager;
      this.languageManager = languageManager;
      this.popupModel = popupModel;
    }

    /// <summary>
    /// Lazy: the first read runs Initialize and later reads return the cached answer, so language
    /// and remote settings are read once per controller instance.
    /// </summary>
    private bool IsNeeded => !isInitialized ? Initialize() : isNeeded;

    public override IPromise Show() {
      if (popupModel.LoggedInUser.CustomData.BlockNews) {
        popupModel.CurrentState = LoginPopupModel.LoginPopupState.LoginFinished;
        return PromiseUtil.Resolve();
      }

      return ShowNews().Then(() => { popupModel.CurrentState = LoginPopupModel.LoginPopupState.LoginFinished; });
    }

    private IPromise ShowNews() {
      if (!IsNeeded) {
        return PromiseUtil.Resolve();
      }

      return ShowView();
    }

    private IPromise ShowView() {
      base.Show();
      view.Data = new GenericNewsView.GenericNewsModel(
        RemoteSettings.GetString("newspopup.title-" + langSuffix), remoteContent);

      view.CloseViewEvent += OnCloseView;

      // The hash is saved when the news opens rather than when it closes, so the same text is not
      // offered again. A failed UpdateUser is only logged and does not stop the flow.
      popupModel.LoggedInUser.CustomData.GenericNewsContentHash = remoteHash;
      loginManager.UpdateUser(popupModel.LoggedInUser)
        .Catch(ex => { Debug.LogException(ex); });

      // This promise is resolved by OnCloseView once the view's hide completes, which is what lets
      // Show move on to LoginFinished.
      newsReadPromise = new Promise();
      return newsReadPromise;
    }

    private void OnCloseView(object sender, EventArgs e) {
      view.Hide()
        .Then(() => { newsReadPromise.Resolve(); });
    }

    private bool Initialize() {
      if (isInitialized) {
        return isNeeded;
      }

      isInitialized = true;
      langSuffix = languageManager.Language == "English" ? "EN" : "FR";
      remoteContent = RemoteSettings.GetString("newspopup.content-" + langSuffix);

      if (remoteContent == "0") {
        isNeeded = false;
        return isNeeded;
      }

      // The hash is the MD5 of the UTF-8 text, with its first four bytes read as an Int32 in
      // machine byte order. Any language other than "English" reads the FR keys.
      remoteHash = BitConverter.ToInt32(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(remoteContent)), 0);
      var localHash = popupModel.LoggedInUser.CustomData.GenericNewsContentHash;
      if (remoteHash == localHash) {
        isNeeded = false;
        return isNeeded;
      }


      isNeeded = true;
      return isNeeded;
    }
  }
}
