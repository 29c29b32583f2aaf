/*
 * Turns a library HTTP operation into a promise of a typed response. Send creates a Promise,
 * optionally shows a spinner from the injected factory, and hands three callbacks to the
 * subclass's SendImplementation. Success resolves with the deserialized Response, failure rejects
 * with an exception built from the operation and response, and completion hides the spinner. A
 * promise that is still pending is returned again instead of starting a second request. Every
 * request also carries the app version header.
 */
using System;
using System.Collections.Generic;
using hg.ApiWebKit;
using hg.ApiWebKit.core.attributes;
using hg.ApiWebKit.core.http;
using hg.ApiWebKit.mappers;
using JetBrains.Annotations;
using Newtonsoft.Json;
using Remote.WAKExtensions.Converters;
using Remote.WebServices.Responses;
using RSG;
using UI.UIElements;
using Utils;
using Zenject;

namespace Remote.WebServices.Operations.Base
{
  public abstract class ErrorTypedOperation<TResponse> : HttpOperation where TResponse : class
  {
    [HttpRequestHeader("X-CLIENT-VERSION")]
    public    string               ClientVersion;
    public    bool                 ShowSpinner { get; set; } = true;
    private   Promise<TResponse>   promise;
    private   SpinLoader           spinLoader;
    private   SpinLoader.Factory   spinLoaderFactory;

    protected ErrorTypedOperation()
    {
      // In the editor the version gets " - Editor" appended, so a version of 1.2 is sent as "1.2 -
      // Editor".
      this.ClientVersion = UnityEngine.Application.version;

      if (UnityEngine.Application.isEditor)
      {
        this.ClientVersion += " - Editor";
      }
    }

    /// <summary>
    /// Called by the injection container. If no factory is injected it stays null, and Send with
    /// ShowSpinner true then fails when it tries to create the spinner.
    /// </summary>
    [Inject]
    public void Init(SpinLoader.Factory spinLoaderFactory = null)
    {
      this.spinLoaderFactory = spinLoaderFactory;
    }


    /// <summary>
    /// Error and Response are both bound to the JSON response body through the Json.NET converter.
    /// </summary>
    [field: HttpResponseJsonBody(false, Converter = typeof(DeserializeJsonNet))]
    [UsedImplicitly]
    public ErrorResponse Error { get; }

    [field: HttpResponseJsonBody(false, Converter = typeof(DeserializeJsonNet))]
    [UsedImplicitly]
    public TResponse Response { get; protected set; }

    protected abstract void SendImplementation(Action<ErrorTypedOperation<TResponse>, HttpRequest> onStart = null,
      Action<ErrorTypedOperation<TResponse>, HttpResponse> onSuccess = null,
      Action<ErrorTypedOperation<TResponse>, HttpResponse> onFailure = null,
      Action<ErrorTypedOperation<TResponse>, HttpResponse> onComplete = null,
      params string[] parameters);

    public virtual IPromise<TResponse> Send()
    {
      // Repeated calls while a request is in flight share one promise. Once that promise settles,
      // the next call creates a new request and a new promise.
      if (this.promise != null && this.promise.CurState == PromiseState.Pending)
      {
        return this.promise;
      }
      if (ShowSpinner)
      {
        this.spinLoader = this.spinLoaderFactory.Create();
      }

      this.promise = new Promise<TResponse>();
      SendImplementation(null,
        (operation, response) => { this.promise.Resolve(this.Response); },
        (operation, response) =>
        {
          this.promise.Reject(WebUtils.GetWebRequestException(operation, response));
        },
        (operation, response) =>
        {
          // ShowSpinner is read again here, so changing it while a request is in flight can leave
          // a spinner shown or call Hide on none.
          if (ShowSpinner)
          {
            this.spinLoader.Hide();
          }
        });
        
      return this.promise;
    }

    public override void CancelRequest()
    {
      base.CancelRequest();

      // After cancelling, a synthetic response with status 0 and a REQUEST_CANCELED error body is
      // passed to FromResponse, so the response fields are populated from that body.
      FromResponse(new HttpResponse(ToRequest(), 0, new Dictionary<string, string>(), "",
        "{\"message\":\"Request Canceled By User\",\"type\":\"REQUEST_CANCELED\"}", new byte[0],
        default(HttpStatusCode)));
    }
  }
}
