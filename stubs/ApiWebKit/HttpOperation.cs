// ApiWebKit stand-in (replaces hg.ApiWebKit): an HttpOperation builds its request from its attributes, sends it and maps the answer back on the engine's thread.
using System;
using System.Collections.Generic;
using System.Threading;
using hg.ApiWebKit.Core;
using hg.ApiWebKit.providers;

namespace hg.ApiWebKit.core.http
{
    public class HttpRequestModel
    {
        public string Uri;
        public string EscapedUri;
        public string TransactionId;
        public string Verb = "GET";
        public string ContentType;
        public string Accept;
        public float Timeout;
        public byte[] Body;
        public readonly Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public readonly Dictionary<string, string> Form = new Dictionary<string, string>();
    }

    public class HttpRequest
    {
        public HttpRequest(HttpOperation operation, HttpRequestModel model)
        {
            Operation = operation;
            RequestModelResult = model;
        }

        public HttpOperation Operation { get; }
        public HttpRequestModel RequestModelResult { get; }
    }

    public class HttpResponse
    {
        public HttpResponse(HttpRequest request, double elapsed, Dictionary<string, string> headers, string error, string text,
            byte[] data, HttpStatusCode statusCode)
        {
            Request = request;
            Elapsed = elapsed;
            Headers = headers;
            Error = error;
            Text = text;
            Data = data;
            StatusCode = statusCode;
        }

        public HttpRequest Request { get; }
        public double Elapsed { get; }
        public Dictionary<string, string> Headers { get; }
        public string Error { get; }
        public string Text { get; }
        public byte[] Data { get; }
        public HttpStatusCode StatusCode { get; }
        public bool Is2XX => (int)StatusCode >= 200 && (int)StatusCode < 300;
        public bool Is100 => (int)StatusCode >= 100 && (int)StatusCode < 200;
    }

    public abstract class HttpOperation
    {
        private readonly Dictionary<string, object> items = new Dictionary<string, object>();
        private Action<HttpOperation, HttpResponse> success;
        private Action<HttpOperation, HttpResponse> failure;
        private Action<HttpOperation, HttpResponse> complete;
        private HttpRequest pending;
        private CancellationTokenSource cancellation;

        public object this[string key]
        {
            get => items.TryGetValue(key, out var value) ? value : null;
            set => items[key] = value;
        }

        public bool IsFaulted { get; private set; }

        internal string TransactionId { get; private set; }

        public void Send(params string[] parameters)
        {
            Send((Action<HttpOperation, HttpRequest>)null, null, null, null, parameters);
        }

        public void Send(Action<HttpOperation, HttpRequest> onStart, Action<HttpOperation, HttpResponse> onSuccess = null,
            Action<HttpOperation, HttpResponse> onFailure = null, Action<HttpOperation, HttpResponse> onComplete = null,
            params string[] parameters)
        {
            success = onSuccess;
            failure = onFailure;
            complete = onComplete;
            IsFaulted = false;
            cancellation?.Cancel();
            TransactionId = Guid.NewGuid().ToString("N");
            var request = ToRequest(parameters ?? new string[0]);
            var token = (cancellation = new CancellationTokenSource()).Token;
            pending = request;
            onStart?.Invoke(this, request);
            (this["on-start"] as Action<HttpOperation, HttpRequest>)?.Invoke(this, request);
            HttpBestHttpClient.Send(request, token).ContinueWith(task => UnityEngine.EngineLoop.Post(() =>
            {
                if (pending == request)
                {
                    pending = null;
                    FromResponse(task.Result);
                }
            }));
        }

        protected virtual HttpRequest ToRequest(params string[] parameters)
        {
            return OperationReflection.BuildRequest(this, TransactionId ?? Guid.NewGuid().ToString("N"));
        }

        protected void FromResponse(HttpResponse response)
        {
            IsFaulted = OperationReflection.MapResponse(this, response);
            if ((response.Is2XX || response.Is100) && !IsFaulted)
            {
                success?.Invoke(this, response);
            }
            else
            {
                failure?.Invoke(this, response);
            }
            complete?.Invoke(this, response);
            (this["on-complete"] as Action<HttpOperation, HttpResponse>)?.Invoke(this, response);
        }

        public virtual void CancelRequest()
        {
            pending = null;
            cancellation?.Cancel();
        }
    }
}
