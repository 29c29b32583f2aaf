using System;
using System.Collections;
using System.Collections.Generic;
using hg.ApiWebKit;
using hg.ApiWebKit.core.http;
using hg.ApiWebKit.OAuthInterceptor;
using hg.ApiWebKit.OAuthInterceptor.models;
using hg.ApiWebKit.tinyfsm;
using Remote.WAKExtensions.OAuth2.Operations;
using Remote.WAKExtensions.OAuth2.Signals;
using Remote.WebServices;
using UnityEngine;
using Zenject;

namespace Remote.WAKExtensions.OAuth2
{
    /// <summary>
    /// Sends operations for the API host through a three-state machine: send normally, refresh the
    /// token after a 401, or report failure. Operations that got a 401 are retried before any newly
    /// queued ones.
    /// </summary>
    public class AccessTokenInterceptor : IAuthorizationCodeInterceptor, ITickable
    {
        /// <summary>
        /// When an operation waits to get a 200 status code, it will fail when the status code is X.
        /// This should be used when an access token is failed, to check if the refresh token needs to be updated.
        /// </summary>
        private readonly HttpStatusCode authorizeOperationWhenStatus = HttpStatusCode.Unauthorized;

        /// <summary>
        /// Track all running http operations.
        /// </summary>
        private readonly Dictionary<string, InterceptedHttpOperation> executingOperations;

        /// <summary>
        /// Hold all the failed operations for later use.
        /// </summary>
        private readonly Dictionary<InterceptedHttpOperation, HttpResponse> failedOperationResponses;

        /// <summary>
        /// Queue all failed interceptors. These operations will be retried if retrying an access token succeeds.
        /// </summary>
        private readonly Queue<InterceptedHttpOperation> failedOperations;

        /// <summary>
        /// Manages the stages where we resolve a local or global problem concerning access tokens.
        /// </summary>
        private readonly TinyStateMachine fsm;

        /// <summary>
        /// Used to invoke update state
        /// </summary>
        private readonly Action<TinyStateMachine, string, string> onFsmStateChange = (fsm, fromState, toState) => { };

        /// <summary>
        /// Each state installs its own handler here. Sent operations read this field when they
        /// complete, not when they are sent, so a completion is handled by whichever state is
        /// active at that moment.
        /// </summary>
        private Action<InterceptedHttpOperation, HttpOperation, HttpResponse> onInterceptedOperationCompletion =
            (intercepted, operation, response) => { };

        /// <summary>
        /// Queue all operations until an access token is available.
        /// </summary>
        private readonly Queue<InterceptedHttpOperation> queuedOperations;
        private readonly SignalBus signalBus;

        /// <summary>
        /// Hold the exception to send out on resolution error.
        /// </summary>
        private Events.OAuthException oAuthException;
        private readonly WebServiceInitializer webServiceInitializer;

        public StateResponse TokenInformation { get; } = new StateResponse();
        public List<string> InterceptedHosts { get; } = new List<string>();

        /// <summary>
        /// Used as the PlayerPrefs key checked at construction, so renaming it makes previously
        /// stored tokens invisible.
        /// </summary>
        public string InterceptorName { get; } = "Nanomonx";


        public AccessTokenInterceptor(WebServiceInitializer webServiceInitializer, SignalBus signalBus)
        {
            this.webServiceInitializer = webServiceInitializer;
            this.signalBus = signalBus;
            queuedOperations = new Queue<InterceptedHttpOperation>();
            failedOperations = new Queue<InterceptedHttpOperation>();
            executingOperations = new Dictionary<string, InterceptedHttpOperation>();
            failedOperationResponses = new Dictionary<InterceptedHttpOperation, HttpResponse>();

            Configuration.RegisterInterceptor(this);

            if (PlayerPrefs.HasKey(InterceptorName))
                TokenInformation.Load(this);
            else
                TokenInformation.Empty();

            // Only the API host is intercepted.
            InterceptedHosts.Add(webServiceInitializer.ApiUri);

            fsm = new TinyStateMachine(onFsmStateChange);
            // Starts by assuming the stored token is valid, so queued operations go out from the
            // first Tick without a refresh.
            fsm.Goto(__tiny__AssumeValidToken());
        }

        /// <summary>
        /// Depends only on a refresh token being present, not on the access token's expiry.
        /// </summary>
        public bool LoggedIn => TokenInformation.RefreshToken != null;

        private string AccessTokenServerUri => webServiceInitializer.ApiUri + "/token";

        /// <summary>
        /// Inspects only the head of the failed queue. Peek throws when the queue is empty, so call
        /// this only while a failed operation is held. The match ignores case and needs both words
        /// somewhere in the body.
        /// </summary>
        private bool IsLoginTokenRevoked
        {
            get
            {
                HttpResponse response;
                if (!failedOperationResponses.TryGetValue(failedOperations.Peek(), out response))
                    return false;

                var text = response.Text.ToLower();
                return text.Contains("logintoken") && text.Contains("revoke");
            }
        }

        /// <summary>
        /// Clearing drops held failed operations without running their callbacks. Otherwise they
        /// are retried first.
        /// </summary>
        public void Resume(bool clearFailedQueue = false)
        {
            if (clearFailedQueue)
            {
                failedOperations.Clear();
                failedOperationResponses.Clear();
            }

            fsm.Goto(__tiny__AssumeValidToken());
        }

        /// <summary>
        /// Nothing is sent here. The operation waits for a later Tick while the token is assumed
        /// valid. The wrappers cast back to T, and each callback may be null.
        /// </summary>
        public void Enqueue<T>(T operation,
            Action<T, HttpRequest> onStart = null,
            Action<T, HttpResponse> onSuccess = null,
            Action<T, HttpResponse> onFailure = null,
            Action<T, HttpResponse> onComplete = null,
            params string[] parameters) where T : HttpOperation
        {
            Configuration.Log("[OAuth-AccessCodeInterceptor] Adding operation to queue.", LogSeverity.Debug);

            //Enqueue the operation
            queuedOperations.Enqueue(
                new InterceptedHttpOperation
                {
                    Operation = operation,
                    OnStart = (o, r) => { onStart?.Invoke((T) o, r); },
                    OnSuccess = (o, r) => { onSuccess?.Invoke((T) o, r); },
                    OnFailure = (o, r) => { onFailure?.Invoke((T) o, r); },
                    OnComplete = (o, r) => { onComplete?.Invoke((T) o, r); },
                    Parameters = parameters
                });

            OperationIntercepted?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Drives the state machine. Without it, queued operations are never sent.
        /// </summary>
        public void Tick()
        {
            fsm.Update();
        }

        public event EventHandler OperationIntercepted;
        public event EventHandler<string> RefreshTokenRetrieved;

        /// <summary>
        /// This node will process all operations in the queue, on start, success, failure and complete completely unchanged.
        /// When an operation fails, and has the status code matching the authorize variable, it is added to the failed operations, and processed in the next node.
        /// When failedOperations is empty, and the queue has any operations, we continue processing them until there are no operations left in the queue,
        /// At which point we enter a blocking wait state until the operation is resumed.
        /// </summary>
        protected IEnumerator __tiny__AssumeValidToken()
        {
            onInterceptedOperationCompletion =
                (intercepted, self, response) =>
                {
                    // A 401 runs none of the caller's callbacks. The operation is held for a retry
                    // after a refresh or for a failure report.
                    if (response.StatusCode == authorizeOperationWhenStatus)
                    {
                        //Detected as an operation that needs to be authenticated, enqueue it and move to resolution node.
                        Configuration.Log($"[OAuth-AccessCodeInterceptor] Operation [{response.Request.RequestModelResult.TransactionId}] failed and is being added to the failed queue.", LogSeverity.Warning);

                        failedOperations.Enqueue(intercepted);
                        failedOperationResponses.Add(intercepted, response);
                        // Only the first 401 requests the refresh. Later ones while it is pending
                        // are just held.
                        if (!fsm.NextStateRequested)
                            fsm.Goto(__tiny__ResolveInvalidToken());
                    }
                    else
                    {
                        Configuration.Log($"[OAuth-AccessCodeInterceptor] Operation [{response.Request.RequestModelResult.TransactionId}] has completed.", LogSeverity.Debug);

                        // A faulted operation never reaches OnSuccess. It goes to OnFailure even
                        // with a 2xx or 100 status, and OnComplete always runs.
                        if (intercepted.OnSuccess != null)
                            if (response.Is2XX || response.Is100)
                                if (!self.IsFaulted)
                                    intercepted.OnSuccess(self, response);

                        if (intercepted.OnFailure != null)
                            if (!response.Is2XX && !response.Is100)
                                intercepted.OnFailure(self, response);
                            else if (self.IsFaulted)
                                intercepted.OnFailure(self, response);

                        if (intercepted.OnComplete != null)
                            intercepted.OnComplete(self, response);
                    }

                    // Remove the operation from the executing dictionary.
                    executingOperations.Remove(response.Request.RequestModelResult.TransactionId);
                };

            // While the next state has not been requested.
            while (!fsm.NextStateRequested)
            {
                //When we have failed operations, do not continue processing to the queue.
                if (failedOperations.Count > 0 && !fsm.IsNextState(__tiny__ResolveInvalidToken()))
                {
                    var interceptedOperation = failedOperations.Dequeue();
                    //Remove this failed operation since we're dequeueing it.
                    failedOperationResponses.Remove(interceptedOperation);
                    ExecuteInterceptedOperation(interceptedOperation);
                }

                if (failedOperations.Count == 0 && queuedOperations.Count > 0 &&
                    !fsm.IsNextState(__tiny__ResolveInvalidToken()))
                {
                    ExecuteInterceptedOperation(queuedOperations.Dequeue());
                }

                // Waits for in-flight operations to finish, so their 401s also join the failed
                // queue before a single refresh.
                if (fsm.IsNextState(__tiny__ResolveInvalidToken()))
                    while (executingOperations.Count > 0)
                        yield return null;

                yield return null;
            }

            // Once this state has ended, late completions are only logged and their callbacks
            // never run.
            onInterceptedOperationCompletion =
                (intercepted, self, response) =>
                    Configuration.Log("[OAuth-AccessCodeInterceptor] An operation completed at an unexpected time.",
                        LogSeverity.Critical);

            fsm.CurrentStateCompleted();
            yield return null;
        }

        protected IEnumerator __tiny__ResolveInvalidToken()
        {
            // Entered only after a 401 has been held, so the failed queue is non-empty here.
            if (TokenInformation.RefreshToken == null || IsLoginTokenRevoked)
            {
                //We cannot resolve this issue because we do not have a refresh token or
                //the login token is expired, so finish using this operation.
                fsm.Goto(__tiny__UnresolvableToken());
            }
            else
            {
                Utilities.Send(
                    new RefreshTokenOperation
                    {
                        ClientID = webServiceInitializer.OAuthClientConfig.ClientID,
                        ClientSecret = webServiceInitializer.OAuthClientConfig.ClientSecret,
                        RefreshToken = TokenInformation.RefreshToken
                    },
                    (operation, response) =>
                    {
                        //Update saved access code information.
                        TokenInformation.AccessToken = operation.Token.AccessToken;
                        // The returned refresh token replaces the stored one. If it is null,
                        // LoggedIn becomes false.
                        TokenInformation.RefreshToken = operation.Token.RefreshToken;
                        TokenInformation.TokenType = operation.Token.TokenType;
                        TokenInformation.ExpiresIn = operation.Token.ExpiresIn;

                        //Save the new tokens to the given Player preference and revert to a valid token while setting the nextState request to false.
                        TokenInformation.Save(this);

                        RefreshTokenRetrieved?.Invoke(this, operation.Token.RefreshToken);

                        // Returning here resends the held failed operations first.
                        fsm.Goto(__tiny__AssumeValidToken());
                    },
                    (operation, response) =>
                    {
                        // Kept so the next state can report it. Without a refresh token it stays
                        // null.
                        oAuthException = Utils.WebUtils.GetOAuthException(operation, response.StatusCode);
                        fsm.Goto(__tiny__UnresolvableToken());
                    },
                    null,
                    AccessTokenServerUri);
            }

            // Waits for one of the refresh callbacks to request the next state.
            while (!fsm.NextStateRequested)
                yield return null;

            fsm.CurrentStateCompleted();
            yield return null;
        }

        /// <summary>
        /// Fires exactly one signal and fails only the head operation. Any other held operations
        /// stay queued until Resume retries them or clears them.
        /// </summary>
        protected IEnumerator __tiny__UnresolvableToken()
        {
            if (IsLoginTokenRevoked)
            {
                //The login token expired, need to log back in from a family mode, escape.
                signalBus.Fire(new LoginTokenInvalidSignal());
                // Cleared so a stale exception is not reported on a later failure.
                oAuthException = null;
            }
            else
            {
                signalBus.Fire(new AccessTokenFailedSignal(oAuthException));
                if (oAuthException != null)
                    Debug.LogException(oAuthException);
                oAuthException = null;
            }

            // Dequeue throws on an empty queue. This relies on entry only with a failed operation
            // held.
            var interceptedOperation = failedOperations.Dequeue();
            var response = failedOperationResponses[interceptedOperation];
            interceptedOperation.OnFailure?.Invoke(interceptedOperation.Operation, response);
            interceptedOperation.OnComplete?.Invoke(interceptedOperation.Operation, response);

            while (!fsm.NextStateRequested)
                yield return null;

            fsm.CurrentStateCompleted();
            yield return null;
        }

        /// <summary>
        /// The hooks are replaced on every send, so a retried operation gets fresh hooks bound to
        /// this interceptor.
        /// </summary>
        protected void ExecuteInterceptedOperation(InterceptedHttpOperation interceptedOperation)
        {
            interceptedOperation.Operation["on-start"] = (Action<HttpOperation, HttpRequest>) ((self, request) =>
            {
                // Dictionary.Add throws if the transaction id is already registered.
                executingOperations.Add(request.RequestModelResult.TransactionId, interceptedOperation);

                if (interceptedOperation.OnStart != null)
                    interceptedOperation.OnStart(self, request);
            });
            interceptedOperation.Operation["on-complete"] = (Action<HttpOperation, HttpResponse>) ((self, response) =>
                onInterceptedOperationCompletion(interceptedOperation, self, response));
            interceptedOperation.Operation.Send(interceptedOperation.Parameters);
        }
    }
}
