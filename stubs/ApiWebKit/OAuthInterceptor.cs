// ApiWebKit stand-in (replaces hg.ApiWebKit's OAuth interceptor, tinyfsm and initializer): hooks the game's token interceptor in.
using System;
using System.Collections;
using System.Collections.Generic;
using hg.ApiWebKit.OAuthInterceptor.models;
using hg.ApiWebKit.core.http;
using Newtonsoft.Json;

namespace hg.ApiWebKit.OAuthInterceptor
{
    public interface IAuthorizationCodeInterceptor
    {
        string InterceptorName { get; }
        List<string> InterceptedHosts { get; }
        StateResponse TokenInformation { get; }

        void Enqueue<T>(T operation, Action<T, HttpRequest> onStart = null, Action<T, HttpResponse> onSuccess = null,
            Action<T, HttpResponse> onFailure = null, Action<T, HttpResponse> onComplete = null, params string[] parameters)
            where T : HttpOperation;
    }

    public class InterceptedHttpOperation
    {
        public HttpOperation Operation { get; set; }
        public Action<HttpOperation, HttpRequest> OnStart { get; set; }
        public Action<HttpOperation, HttpResponse> OnSuccess { get; set; }
        public Action<HttpOperation, HttpResponse> OnFailure { get; set; }
        public Action<HttpOperation, HttpResponse> OnComplete { get; set; }
        public string[] Parameters { get; set; }
    }
}

namespace hg.ApiWebKit.OAuthInterceptor.models
{
    public class OAuthFault
    {
        public enum AccessTokenErrorType
        {
            unknown,
            invalid_request,
            invalid_client,
            invalid_grant,
            unauthorized_client,
            unsupported_grant_type,
            invalid_scope
        }

        public string error;
        public string error_description;
        public string error_uri;
        public string hint;

        public AccessTokenErrorType ErrorType =>
            Enum.TryParse(error, out AccessTokenErrorType type) ? type : AccessTokenErrorType.unknown;
    }

    public class StateResponse
    {
        public string AccessToken;
        public string RefreshToken;
        public string TokenType;
        public int ExpiresIn;

        public void Empty()
        {
            AccessToken = null;
            RefreshToken = null;
            TokenType = null;
            ExpiresIn = 0;
        }

        public void Save(IAuthorizationCodeInterceptor interceptor)
        {
            UnityEngine.PlayerPrefs.SetString(interceptor.InterceptorName, JsonConvert.SerializeObject(this));
        }

        public void Load(IAuthorizationCodeInterceptor interceptor)
        {
            Empty();
            var json = UnityEngine.PlayerPrefs.GetString(interceptor.InterceptorName);
            try
            {
                if (!string.IsNullOrEmpty(json))
                {
                    JsonConvert.PopulateObject(json, this);
                }
            }
            catch (JsonException)
            {
                Empty();
            }
        }
    }
}

namespace hg.ApiWebKit.tinyfsm
{
    public class TinyStateMachine
    {
        private readonly Action<TinyStateMachine, string, string> onStateChange;
        private IEnumerator current;
        private IEnumerator next;

        public TinyStateMachine(Action<TinyStateMachine, string, string> onStateChange = null)
        {
            this.onStateChange = onStateChange;
        }

        public bool NextStateRequested => next != null;

        public void Goto(IEnumerator state)
        {
            if (current == null)
            {
                Enter(state);
            }
            else
            {
                next = state;
            }
        }

        public bool IsNextState(IEnumerator state)
        {
            return next != null && next.GetType() == state.GetType();
        }

        public void CurrentStateCompleted()
        {
            if (next != null)
            {
                var state = next;
                next = null;
                Enter(state);
            }
        }

        public void Update()
        {
            var state = current;
            if (state != null && !state.MoveNext() && current == state)
            {
                current = null;
                CurrentStateCompleted();
            }
        }

        private void Enter(IEnumerator state)
        {
            var from = Name(current);
            current = state;
            onStateChange?.Invoke(this, from, Name(state));
        }

        private static string Name(IEnumerator state)
        {
            var name = state?.GetType().Name ?? "";
            var end = name.IndexOf('>');
            return name.StartsWith("<") && end > 0 ? name.Substring(1, end - 1) : name;
        }
    }
}

namespace hg.ApiWebKit.apis
{
    public class ApiWebKitInitialize : UnityEngine.MonoBehaviour
    {
        public virtual void Start()
        {
            Configuration.Log("[ApiWebKit] initialized", LogSeverity.Information);
        }
    }
}
