/*
 * Base for operations sent without a login token: it adds no header and passes the callbacks and
 * parameters from ErrorTypedOperation.Send straight to Utilities.Send. The credentialed base, by
 * contrast, sets the token and calls Send2.
 */
using System;
using hg.ApiWebKit;
using hg.ApiWebKit.core.attributes;
using hg.ApiWebKit.core.http;
using JetBrains.Annotations;
using Remote.WAKExtensions.Converters;
using Remote.WebServices.Responses;

namespace Remote.WebServices.Operations.Base
{
  public abstract class UncredentialedOperation<TResponse> : ErrorTypedOperation<TResponse> where TResponse : class
  {
    protected override void SendImplementation(Action<ErrorTypedOperation<TResponse>, HttpRequest> onStart = null,
      Action<ErrorTypedOperation<TResponse>, HttpResponse> onSuccess = null,
      Action<ErrorTypedOperation<TResponse>, HttpResponse> onFailure = null,
      Action<ErrorTypedOperation<TResponse>, HttpResponse> onComplete = null,
      params string[] parameters)
    {
      Utilities.Send(this, onStart, onSuccess, onFailure, onComplete, parameters);
    }
  }
}
