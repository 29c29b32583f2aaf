/*
 * Base for HTTP operations that send the user's login token. Before each send it copies the token
 * from the injected LoginToken object into the X-LOGIN-TOKEN header field, then defers to the
 * promise-based send in ErrorTypedOperation. When a player is supplied but the login manager
 * reports no active login, it switches to the login scene and throws instead of sending.
 */
using System;
using System.Security.Authentication;
using hg.ApiWebKit;
using hg.ApiWebKit.core.attributes;
using hg.ApiWebKit.OAuthInterceptor.mappers;
using hg.ApiWebKit.core.http;
using JetBrains.Annotations;
using RSG;
using SceneChange;
using Users.Interfaces;

namespace Remote.WebServices.Operations.Base
{
  [OAuthAuthorization(HttpAuthorizationAttribute.PLACEMENT.INHEADER, "Authorization",
    parameterIsRedundant: true)]
  public abstract class CredentialedOperation<TResponse> : ErrorTypedOperation<TResponse> where TResponse : class
  {
    [HttpRequestHeader("X-LOGIN-TOKEN")] public string LoginToken;

    protected readonly IPlayer LoggedInUser;

    private readonly ILoginManager loginManager;
    private readonly LoginToken    loginToken;

    private readonly SceneChangeManager sceneChangeManager;

    protected CredentialedOperation(LoginToken loginToken, IPlayer loggedInUser = null,
      ILoginManager loginManager = null, SceneChangeManager sceneChangeManager = null)
    {
      this.LoggedInUser = loggedInUser;
      this.loginToken = loginToken;
      this.loginManager = loginManager;
      this.sceneChangeManager = sceneChangeManager;
    }

    protected override void SendImplementation(Action<ErrorTypedOperation<TResponse>, HttpRequest> onStart = null,
      Action<ErrorTypedOperation<TResponse>, HttpResponse> onSuccess = null,
      Action<ErrorTypedOperation<TResponse>, HttpResponse> onFailure = null,
      Action<ErrorTypedOperation<TResponse>, HttpResponse> onComplete = null,
      params string[] parameters)
    {
      // The token is read at send time rather than in the constructor, so whatever value the
      // LoginToken object holds at that moment is sent.
      this.LoginToken = this.loginToken.Token;
      Utilities.Send2<ErrorTypedOperation<TResponse>>(this, onStart, onSuccess, onFailure, onComplete, parameters);
    }

    public override IPromise<TResponse> Send()
    {
      this.LoginToken = this.loginToken.Token;
      // Without a player the login check is skipped. With a player, loginManager and
      // sceneChangeManager must be non-null, or this path throws NullReferenceException.
      if (this.LoggedInUser == null)
      {
        return base.Send();
      }
      
      if (this.loginManager.LoggedIn)
      {
        return base.Send();
      }

      // This throws synchronously rather than returning a rejected promise, so callers must catch
      // AuthenticationException around Send.
      this.sceneChangeManager.ChangeScene(GameScene.LoginScreen, false);
      throw new AuthenticationException(
        "A user must be logged in to call this response, sending the user back to the login screen");
    }
  }
}
